// Stands in for Game Framework's variables (GameFramework.GameStructure): named int values that the scene gives GameManager and the game reads and sets.
using System;
using System.Collections.Generic;

namespace GameFramework.GameStructure
{
    [Serializable]
    public class IntVariable
    {
        public string Tag;
        public int Value;
        public IntVariable() { }
        public IntVariable(string tag, int value) { Tag = tag; Value = value; }
    }

    [Serializable]
    public class Variables
    {
        public List<IntVariable> IntVariables = new List<IntVariable>();

        // A name never given is added with 0.
        public IntVariable GetInt(string tag)
        {
            var v = IntVariables.Find(x => x.Tag == tag);
            if (v == null) IntVariables.Add(v = new IntVariable(tag, 0));
            return v;
        }
    }
}
