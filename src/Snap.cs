/*
 * On mouse release, picks the snap point whose x lies nearest the scroller's anchored x, then
 * eases the scroller toward it each frame while the button is up. index stays -1 until the first
 * release, so nothing moves before then.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class Snap : MonoBehaviour
{
    public RectTransform scroller;
    public float[] snapPoints;
    public float toSnapPoint;
    private float[] distances;

    private float minValue = float.MaxValue;
    private int minIndex = -1;
    public int index = -1;

    public float snapSpeed = 10f;
    // Use this for initialization
    void Start()
    {
        distances = new float[snapPoints.Length];
		print (GameConstants.fromScreen);

		print (GameConstants.themeNumber);
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            for (int i = 0; i < snapPoints.Length; i++)
            {
                distances[i] = Mathf.Abs(scroller.anchoredPosition.x - snapPoints[i]);
                if (distances[i] < minValue)
                {
                    minValue = distances[i];
                }
            }
            for (int i = 0; i < distances.Length; i++)
            {
                // Compares each entry with the smallest distance, so on a tie the later index
                // wins: distances {5, 2, 2} give index 2.
                if (distances[i] == distances.Min())
                {
                    index = i;
                }
            }
        }
        if (index != -1)
        {
            toSnapPoint = snapPoints[index];
        }
        if (!Input.GetMouseButton(0) && index != -1)
        {
            // Each frame covers snapSpeed * deltaTime of the remaining gap, e.g. 10 * 0.016 = 0.16
            // of it, so the scroller slows as it nears the point; y is kept.
            scroller.anchoredPosition = Vector2.Lerp(scroller.anchoredPosition, new Vector2(snapPoints[index], scroller.anchoredPosition.y), snapSpeed * Time.deltaTime);
        }
    }
}
