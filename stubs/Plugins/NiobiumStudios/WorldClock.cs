// Stand-in for NiobiumStudios' WorldClock (the daily-rewards asset): the world clock service's answer, read with JsonUtility.
using System;

namespace NiobiumStudios
{
    [Serializable]
    public class WorldClock
    {
        public string currentDateTime;
    }
}
