// Stands in for Game Framework's Player and its counters (GameFramework.GameStructure.Players.ObjectModel): coins and named counters ("Stars", "Keys"…) kept in PlayerPrefs under "P<Number>.<counter name>".
using System.Collections.Generic;
using UnityEngine;

namespace GameFramework.GameStructure.Players.ObjectModel
{
    public class Counter
    {
        public string Name { get; private set; }
        public int IntAmount { get; set; }

        public Counter(string name, int amount) { Name = name; IntAmount = amount; }
        public void Increase(int amount) { IntAmount += amount; }
        public void Decrease(int amount) { IntAmount -= amount; }
    }

    public class Player
    {
        readonly List<Counter> counters = new List<Counter>();
        public int Number { get; private set; }

        public Player(int number) { Number = number; }

        string Key(string counter) { return "P" + Number + "." + counter; }

        // Counters are made on first use, with the amount last saved.
        public int GetCounterIndex(string name)
        {
            int i = counters.FindIndex(c => c.Name == name);
            if (i >= 0) return i;
            counters.Add(new Counter(name, PlayerPrefs.GetInt(Key(name), 0)));
            return counters.Count - 1;
        }
        public Counter GetCounter(string name) { return counters[GetCounterIndex(name)]; }
        public Counter GetCounter(int index) { return counters[index]; }

        public int Coins { get { return GetCounter("Coins").IntAmount; } set { GetCounter("Coins").IntAmount = value; } }
        public void AddCoins(int coins) { GetCounter("Coins").Increase(coins); }
        public void RemoveCoins(int coins) { GetCounter("Coins").Decrease(coins); }

        public void UpdatePlayerPrefs() { foreach (var c in counters) PlayerPrefs.SetInt(Key(c.Name), c.IntAmount); }
    }
}
