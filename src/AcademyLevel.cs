// An academy level: a GameFramework level with its difficulty and the vehicle it lends, read from its entry in the bundled academy level data.
using GameFramework.GameStructure.Levels.ObjectModel;
using SimpleJSON;
using UnityEngine;

public class AcademyLevel : Level
{
    public ACADEMYDIFFICULTY Difficulty { get; set; }
    public string VehicleName { get; set; }

    public override void LoadData()
    {
        TextAsset data = Resources.Load<TextAsset>(GameMode.Academy + "_level_data_1_1");
        if (data == null)
        {
            return;
        }
        JSONNode level = JSON.Parse(data.text)[Number.ToString()];
        Difficulty = EnumHelper.ToEnum<ACADEMYDIFFICULTY>(level["Difficulty"], ACADEMYDIFFICULTY.NOVICE);
        VehicleName = level["VehicleName"];
    }
}
