// Scene "InstructorScene": InstructorScreen's segmented control, one segment a group of InstructorData, and Next.
using System.Linq;
using UnityEngine;

namespace Host.Scenes
{
    public static class InstructorSceneBuilder
    {
        public static void Build()
        {
            // Needs an InstructorData asset at that path under a Resources folder; otherwise data
            // is null and the next line fails.
            var data = Resources.Load<InstructorData>("InstructorData");
            var canvas = Ui.Canvas("InstructorCanvas");
            Ui.Text(canvas, "Title", "CHOOSE YOUR INSTRUCTOR");
            var control = Ui.Segmented(canvas, "InstructorControl", data._InstructorGroups.Select(g => g.GroupName).ToArray());
            // Each group's instructor names are joined as "A, B" under the segment child found by
            // the group's name. Two groups sharing a name would both land under the first such
            // child.
            foreach (var group in data._InstructorGroups)
                Ui.Text(control.transform.Find(group.GroupName).gameObject, "Instructors", string.Join(", ", group._Instructors.Select(i => i.Name)));
            var screen = canvas.AddComponent<InstructorScreen>();
            screen.InstructorControl = control;
            Ui.Button(canvas, "NextButton", screen.LoadNextScene);
        }
    }
}
