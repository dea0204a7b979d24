// A category tab of the garage's category scroller (UIMagnifyScroller): its toggle turned on shows that category's cars.
using UnityEngine;
using UnityEngine.UI;

public class CategoryButton : MonoBehaviour
{
	public Toggle _catButton;
	public VehicleCategory CarCategory;

	void Awake()
	{
		_catButton.onValueChanged.AddListener(OnCategoryToggled);
	}

	void OnCategoryToggled(bool isOn)
	{
		if (!isOn)
		{
			return;
		}
		BaseGarage._inst.ShowCategory(CarCategory);
	}
}
