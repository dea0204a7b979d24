/*
 * Keeps the hourly event list as a ScriptableObject that mirrors a JSON text asset keyed "1" to
 * Count. LoadValues builds HourlyGameEvent objects from that JSON, and UpdateValues rewrites the
 * parsed node from the list. UpdateValues changes only hourlyEventsDynamic_Data in memory; txtCD
 * is read but not written.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

[CreateAssetMenu(menuName = "GameEventsData")]
public class GameEventsData :  ScriptableObject 
{
	public TextAsset txtCD;
	[HideInInspector]public JSONNode hourlyEventsDynamic_Data;
	public List<HourlyGameEvent> hourlyEventData = new List<HourlyGameEvent>();
	
	
	/// <summary>
	/// Same layout as the car data: keys "1" to Count become events, each getting its key number
	/// as id.
	/// </summary>
	public void LoadValues()
	{
		hourlyEventData.Clear();
		string jsonstring = txtCD.text;
		hourlyEventsDynamic_Data = JSON.Parse(jsonstring);

        for (int i = 1; i <= hourlyEventsDynamic_Data.Count; i++)
	    {
	        HourlyGameEvent hourlyEvent = new HourlyGameEvent(i,
	            hourlyEventsDynamic_Data[i.ToString()]["RewardType"],
	            hourlyEventsDynamic_Data[i.ToString()]["RewardValue"].AsInt,
	            hourlyEventsDynamic_Data[i.ToString()]["EventType"],
	            hourlyEventsDynamic_Data[i.ToString()]["ValueToCheck"].AsInt,
	            hourlyEventsDynamic_Data[i.ToString()]["EventDuration"].AsInt);
		
	        hourlyEventData.Add(hourlyEvent);
		}
		
	}
	
	
	public void UpdateValues()
	{
		string jsonstring = txtCD.text;
		hourlyEventsDynamic_Data = JSON.Parse(jsonstring);
		// Stops before any trimming when parsing yields no node; LoadValues has no such check.
		if (hourlyEventsDynamic_Data == null)
		{
			return;
		}
	
		if (hourlyEventsDynamic_Data.Count > hourlyEventData.Count)
		{
			// Removes the surplus highest keys first: a file with 6 entries and a list of 4 loses
			// "6", then "5".
			for (int i = hourlyEventsDynamic_Data.Count; i > hourlyEventData.Count; i--)
			{
				hourlyEventsDynamic_Data.Remove(i.ToString());
			}
		}
		
		for (int i = 1; i <= hourlyEventData.Count; i++)
		{
		
            // No id is written. On load each event takes its key number, so the event at list
            // position i-1 becomes event i.
            hourlyEventsDynamic_Data[i.ToString()]["RewardType"] = hourlyEventData[i - 1]._rewardType.ToString();
            hourlyEventsDynamic_Data[i.ToString()]["RewardValue"].AsInt = hourlyEventData[i - 1]._rewardValue;
            hourlyEventsDynamic_Data[i.ToString()]["EventType"] = hourlyEventData[i - 1]._eventType.ToString();
            hourlyEventsDynamic_Data[i.ToString()]["ValueToCheck"].AsInt = hourlyEventData[i - 1]._valueToCheck;
            hourlyEventsDynamic_Data[i.ToString()]["EventDuration"].AsInt = hourlyEventData[i - 1].EventDuration;
		}
	}
	
	

	/// <summary>
	/// OnValidate is called when a value is changed in the inspector.
	/// </summary>
	void OnValidate()
	{
		
		
	}
}
