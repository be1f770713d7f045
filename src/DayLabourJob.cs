/*
 * Holds one day-labour job's settings: type, wages (default 5), bad-event chance (default 50), bad
 * event, competitor and work hours (default 3).
 */
using UnityEngine;

public class DayLabourJob
{
	public DayLabourManager.JOB_TYPES jobType;
	public float wages = 5f;
	public float badEventChance = 50f;
	public DayLabourManager.LABOUR_EVENTS theBadEvent;
	public DayLabourManager.COMPETITORS theCompetitor;
	public float workHours = 3;
}
