using UnityEngine;

public class PurchaseButtons : MonoBehaviour {
	
	
	public allPurchasableCars myType;
	
	/// <summary>
	/// Unity serializes enums as ints, so reordering these changes which car each button holds.
	/// </summary>
	public enum allPurchasableCars
	{
		pinkLambo,
		porsche,
		miniTruck,
		combo,
        cadillac,
        merc,
        camero,
        nissan_gtr,
        aston_martin_db5,
        chev_s10,
        hummer,
        shelby_kr_pro,
        silvia_s13r,
        bmw_gt3,
        r8,
        range_rover,
        ferrari_458,
        mc_laren,
        agera,
        Dodge_charger
    }
	public bool isRateUsButton = false;
	
	
	/// <summary>
	/// Only the pinkLambo button reacts. It hides itself on every enable while dynamic_rateus is
	/// set.
	/// </summary>
	void OnEnable()
	{
        if(myType == allPurchasableCars.pinkLambo)
        {
            print("lambo rate status " + GameConstants.dynamic_rateus);
            if(GameConstants.dynamic_rateus )
            {
                print("there");
                this.gameObject.SetActive(false);
            }
        }
	}

	// Update is called once per frame
	void Update () {
		
	}
	
	
}
