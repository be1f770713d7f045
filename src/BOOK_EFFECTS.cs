/*
 * Effects a book can grant, with NONE as the zero default.
 */
using UnityEngine;

public enum BOOK_EFFECTS
{
    NONE,
    CONCENTRATION,
    IDEALISM,
    INSPIRATION,
    SCRAP_MASTER,
    PEOPLE_SKILLS,
    REALISM,
    MUSIC_THEORY,
    SURVIVAL_SKILLS

}
