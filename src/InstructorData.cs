/*
 * Picks a random instructor portrait, happy or stern, from the chosen group in _InstructorGroups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "InstructorData")]
public class InstructorData :ScriptableObject
{
	public List<InstructorGroup> _InstructorGroups;

	public Sprite GetHappyImage(int _groupNo)
	{
		// Integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1. An
		// empty group or an out-of-range _groupNo throws.
		int instructorIndex = UnityEngine.Random.Range(0, _InstructorGroups[_groupNo]._Instructors.Count);
		return _InstructorGroups[_groupNo]._Instructors[instructorIndex].Happy;
	}
	
	public Sprite GetSternImage(int _groupNo)
	{
		int instructorIndex = UnityEngine.Random.Range(0, _InstructorGroups[_groupNo]._Instructors.Count);
		return _InstructorGroups[_groupNo]._Instructors[instructorIndex].Stern;
	}
}
