// The store screen: its tabs (car packs, coins, keys, blueprints: shopIndex, a StorePreference), opened on the tab the game asked for, with the balances.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ShopMenu : MonoBehaviour
{
	public static ShopMenu instance;

	public int shopIndex;
	public SegmentedControl Tabs;
	// One panel a StorePreference, in its order.
	public GameObject[] ShopPanels;
	public Text CoinsText;
	public Text KeysText;
	public Text BlueprintsText;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		ShowShop((int)RALVENIXGameConstants._storepreference);
		Tabs.selectedSegmentIndex = shopIndex;
	}

	void Update()
	{
		CoinsText.text = ScoreManager.GetCoinBalance().ToString();
		KeysText.text = ScoreManager.GetKeysBalance().ToString();
		BlueprintsText.text = ScoreManager.GetBluePrintsBalance().ToString();
	}

	public void ShowShop(int index)
	{
		shopIndex = index;
		for (int i = 0; i < ShopPanels.Length; i++)
		{
			ShopPanels[i].SetActive(i == index);
		}
	}
}
