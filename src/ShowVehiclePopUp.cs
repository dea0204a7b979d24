/*
 * Shows a purchase dialog for one car and applies the player's choice. Show displays the vehicle,
 * fills the buy and loan labels from the car's coin prices, and opens the dialog with DoneCallback
 * as its handler. Custom button 1 buys the car and saves it as unlocked, or sends the player to
 * the shop when coins are short. Button 2 charges the loan price without saving any unlock. Both
 * successful paths raise onVehicleGot.
 */
using Prime31;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using GameFramework.GameObjects.Components;
using GameFramework.UI.Dialogs.Components;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

[RequireComponent(typeof (DialogInstance))]
public class ShowVehiclePopUp : Singleton<ShowVehiclePopUp>
{
	#region Properties

	public DialogInstance PopUp
	{
		get { return _popup; }
	}

	
#endregion

	public InstantiateVehicle _vehicleDisplay;
	
	
	public TextPic BuyButtonText;
	public TextPic LoanButtontext;

	#region Constants

	#endregion

	#region Private data members

	private DialogInstance _popup;
	/// <summary>
	/// Set by Show and read in DoneCallback, so the callback always charges for the last car shown.
	/// </summary>
	private _DynamicCarProperties car;
	
	#endregion

	
	#region Public Methods


	#endregion

	#region Mono Methods

	#endregion

	#region Private Methods

	protected override void GameSetup()
	{
		_popup = GetComponent<DialogInstance>();
	}


	public virtual void Show(string carName)
	{
		_vehicleDisplay.InstantiateVehiclePrefab(carName);

		car = CarDynamicData.carDynamicData.SortedDynamicCars.Find(x => x._CarName == carName);
		
		BuyButtonText.text = GameFramework.Localisation.GlobalLocalisation.FormatText("VehiclePopUp.Button.Buy",car._CoinValue);
		LoanButtontext.text = GameFramework.Localisation.GlobalLocalisation.FormatText("VehiclePopUp.Button.Loan",car._LoanCoinValue);
		_popup.Show(null, null, null, null, null, null, null,  DoneCallback, false, DialogInstance.DialogButtonsType.Custom);
	}
	public virtual void DoneCallback(DialogInstance dialogInstance)
	{
		if (dialogInstance.DialogResult == DialogInstance.DialogResultType.Custom)
		{
			if (dialogInstance.DialogResultCustom == 1)
			{
				if (ScoreManager.GetCoinBalance() >= car._CoinValue)
				{
					ScoreManager.UpdateCoinBalance(-car._CoinValue);
					RALVENIXGameConstants.CoinsSpent += car._CoinValue;
					RALVENIXFirebaseHelper.UserProperty("total_coins_spent",RALVENIXGameConstants.CoinsSpent.ToString());
					P31Prefs.setBool(RALVENIXGameConstants.KEY_ISCARUNLOCKED + car._CarName, true);
					PlayerPrefs.Save();
					onVehicleGot.Invoke();
				}
				else
				{
					RALVENIXGameConstants.MainMenuState = MENUSTATE.Shop_Menu;
					// Invoke finds LoadShopMenu by its name as a string, so renaming that method
					// stops this call. The menu state is set first, and the Menu scene then loads
					// 0.1 s later.
					Invoke("LoadShopMenu",0.1f);
					
				}
			}
			else if (dialogInstance.DialogResultCustom == 2)
			{
				// There is no else branch here, so a loan with too few coins does nothing.
				if (ScoreManager.GetCoinBalance() >= car._LoanCoinValue)
				{
					ScoreManager.UpdateCoinBalance(-car._LoanCoinValue);
					RALVENIXGameConstants.CoinsSpent += car._LoanCoinValue;
					RALVENIXFirebaseHelper.UserProperty("total_coins_spent",RALVENIXGameConstants.CoinsSpent.ToString());

					onVehicleGot.Invoke();
				}
			}
		}
	}
	public UnityEvent onVehicleGot;

	public void Hide()
	{
		_popup.DoneFinished();
	}

	private void LoadShopMenu()
	{
		SceneManager.LoadScene("Menu");
	}

	#endregion

	#region Command handlers

	#endregion

	#region Coroutines

	#endregion
}
