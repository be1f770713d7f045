using UnityEngine;

public class NightEventText : MonoBehaviour
{
    /// <summary>
    /// Filled in the Inspector.
    /// </summary>
    public NightEventData[] theNightEvents;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
