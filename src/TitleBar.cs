/*
 * Exposes the most recently awakened instance through the static _instance. RefreshTitleBar has an
 * empty body.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleBar : MonoBehaviour
{
	public static  TitleBar _instance;
    public Text coinsText;
    public Text reviveText;
    private void Awake()
    {
	
		// Set in Awake, so other scripts can reach it from their Start onward.
		_instance = this;
		RefreshTitleBar();
    }
    private void Start()
    {

    }
    private void Update()
    {
    }

	public void RefreshTitleBar()
	{
	}
}
