// Stand-in for UnityEngine.Animator and AnimatorStateInfo: keep parameters and the last state played, animate nothing.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, bool> bools;
        [NonSerialized] string state;

        Dictionary<string, bool> Bools { get { return bools ?? (bools = new Dictionary<string, bool>()); } }

        public static int StringToHash(string name) { return unchecked((int)Crc32.Compute(Encoding.UTF8.GetBytes(name ?? ""))); }

        /// <summary>
        /// Only records the state name. Layer and normalizedTime are ignored and nothing animates,
        /// unlike Unity, which switches that layer's state.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { state = stateName; }
        public void StopPlayback() { }
        public void Rebind() { bools = null; state = null; }

        public void SetBool(string name, bool value) { Bools[name] = value; }
        public bool GetBool(string name) { bool v; return Bools.TryGetValue(name, out v) && v; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { nameHash = state == null ? 0 : StringToHash("Base Layer." + state) };
        }
    }

    public struct AnimatorStateInfo
    {
        public int nameHash { get; internal set; }
    }
}
