using UnityEngine;

namespace UnityEngine.UI.Extensions
{
	/// <summary>
	/// Each frame measures every element's distance from _center, enlarges and highlights the
	/// nearest one, and lerps the content toward currentElementNum.
	/// </summary>
	[RequireComponent(typeof(ScrollRect))]
	[AddComponentMenu("Layout/Extensions/Magnify Scroller")]
	public class UIMagnifyScroller : MonoBehaviour
	{	
		[Tooltip("Scrollable area (content of desired ScrollRect)")]
		public RectTransform _scrollingPanel;

		[Tooltip("Elements to populate inside the scroller")]
		public GameObject[] _arrayOfElements;

		[Tooltip("Center display area (position of zoomed content)")]
		public RectTransform _center;


		bool isVertical;

		public static UIMagnifyScroller _inst;

		private float[] distReposition;
		private float[] distance;
		private int elementLength;

		private int minElementsNum;

		public int currentElementNum;

		private int result;

		private bool isButtonScroll;

		public bool IsButtonScroll
		{
			get { return isButtonScroll; }
			set { isButtonScroll = value; }
		}

		public bool Magnify = true;

		public bool OnlyOnClick;

		public bool centerInteractable = true;


		public float scrollSpeedThreshold = 15.0f;
		public float snapDistance;

		[HideInInspector]
		public float snapFactor;


		public float ScrollSpeed = 5.5f;


		private ScrollRect scrollRect;


		public void Awake()
		{


			if (_inst == null)
			{
				_inst = this;
			}


			currentElementNum = GetCategoryNumberForGarage(EnumHelper.ToEnum<VehicleCategory>(RALVENIXGameConstants.GetCarCategoryForGarage, VehicleCategory.SUV));


			ScrollRect scroll = GetComponent<ScrollRect>();

			isVertical = scroll.vertical;

			if (!_scrollingPanel)
			{
				_scrollingPanel = scroll.content;
			}

			if (!_center)
			{
				Debug.LogError("Please define the RectTransform for the Center viewport of the scrollable area");
			}

			if(_arrayOfElements == null || _arrayOfElements.Length == 0)
			{
				int childCount = scroll.content.childCount;

				if(childCount > 0)
				{
					_arrayOfElements = new GameObject[childCount];

					for(int i=0; i < childCount; i++)
					{
						_arrayOfElements[i]= scroll.content.GetChild(i).gameObject;
					}
						
					if(GetComponent<UI_InfiniteScroll>())
					{
						GetComponent<UI_InfiniteScroll>().Init();
					}
				}
			}
		}

		public void Start()
		{
			scrollRect = GetComponent<ScrollRect>();

			if(_arrayOfElements.Length < 1)
			{
				if(_arrayOfElements == null || _arrayOfElements.Length == 0)
				{
					int childCount = scrollRect.content.childCount;
					
					if(childCount > 0)
					{
						_arrayOfElements = new GameObject[childCount];
						
						for(int i=0; i < childCount; i++)
						{
							_arrayOfElements[i]= scrollRect.content.GetChild(i).gameObject;
						}
					}
				}


				if(GetComponent<UI_InfiniteScroll>())
				{
					GetComponent<UI_InfiniteScroll>().Init();
				}


				if(GetComponent<UI_ScrollRectOcclusion>())
				{
					GetComponent<UI_ScrollRectOcclusion>().Init();
				}
			}


			elementLength = _arrayOfElements.Length;
			distance = new float[elementLength];
			distReposition = new float[elementLength];


			IsButtonScroll = true;

			// Computed again here, after the element array is final, so the index refers to that
			// array.
			currentElementNum = GetCategoryNumberForGarage(EnumHelper.ToEnum<VehicleCategory>(RALVENIXGameConstants.GetCarCategoryForGarage, VehicleCategory.SUV));



		}



		public void Update()
		{
			// The distance arrays are sized in Start, so with no elements there is nothing to
			// measure.
			if(_arrayOfElements.Length < 1)
			{
				return;
			}

			//Calculating the distance between the centre of the Panel and element's centre
			for (int i = 0; i < elementLength; i++)
			{			
				if (isVertical)
				{
					distReposition[i] = _arrayOfElements[i].GetComponent<RectTransform>().position.y - _center.GetComponent<RectTransform>().position.y;
				}
				else
				{
					distReposition[i] = _arrayOfElements[i].GetComponent<RectTransform>().position.x - _center.GetComponent<RectTransform>().position.x;
				}

				distance[i] = Mathf.Abs(distReposition[i]);

				//Magnify the center element and UnMagnify all others
				if (Magnify)
				{
					// Distance 0 gives 1.05 and distance 10 gives 1.05 / 1.05 = 1, so only
					// elements within about 10 units of the center grow.
					float scaleFactor = Mathf.Max(1, 1.05f / (1 + distance[i] / 200));
					_arrayOfElements[i].GetComponent<RectTransform>().transform.localScale = new Vector3(scaleFactor, scaleFactor, 1);
				}
			}


			// When two elements are equally near, the later index wins, because the loop below
			// keeps overwriting minElementsNum.
			float minDistance = Mathf.Min(distance);

			//Confirming the center element and making it full opacity
			for (int a = 0; a < elementLength; a++)
			{
				if (centerInteractable)
				{
					// Every element is disabled first and the nearest is re-enabled below, so only
					// the center element accepts input.
					_arrayOfElements[a].GetComponent<CanvasGroup>().interactable = false;
					
					_arrayOfElements[a].GetComponent<CanvasGroup>().alpha = 1;
				}
				
				if (minDistance == distance[a])
				{
					minElementsNum = a;

					_arrayOfElements[a].GetComponent<CanvasGroup>().interactable = true;

					_arrayOfElements[a].GetComponent<CanvasGroup>().alpha = 1;

					// result is 1-based, so element 0 reports 1.
					result = a+1;

					if (!OnlyOnClick)
					{
						//Selects the center element once it is close enough and the scroll velocity is below a threshold
						if (distance[minElementsNum] < snapDistance)
						{

								// The toggle is set only when the nearest element is also the
								// target index, so an element passed during a button scroll is not
								// selected.
								if (Mathf.Abs(scrollRect.velocity.magnitude) < scrollSpeedThreshold && currentElementNum == minElementsNum)
								{
										                
									_arrayOfElements[a].GetComponent<CategoryButton>()._catButton.isOn = true;
										                
									// continue skips hiding the Next and Previous buttons, which
									// stay hidden while the nearest element has not settled.
									continue;
								}
						}

						BaseGarage._inst.NextButton.gameObject.SetActive(false);

						BaseGarage._inst.PreviousButton.gameObject.SetActive(false);
					}
				}	
			}


			//Lerp to the element when Scrolling ended
			if(!OnlyOnClick)
			{
				// During a button scroll the target stays fixed; otherwise it follows whichever
				// element is nearest.
				if(!IsButtonScroll) 
				{
					currentElementNum = minElementsNum;
				}

				if (isVertical)
				{
					// Target is element size × snapFactor − anchored position, e.g. width 200,
					// snapFactor 0.5, x 600 gives 100 − 600 = −500.
					ScrollingElements((_arrayOfElements[currentElementNum].GetComponent<RectTransform>().rect.height * snapFactor) - _arrayOfElements[currentElementNum].GetComponent<RectTransform>().anchoredPosition.y); 
				}
				else
				{
					ScrollingElements((_arrayOfElements[currentElementNum].GetComponent<RectTransform>().rect.width * snapFactor) - _arrayOfElements[currentElementNum].GetComponent<RectTransform>().anchoredPosition.x); 
				}
			}
			//Lerp to Element when Next/Prev Button is pressed
			else if(IsButtonScroll) 
			{
							if (isVertical)
							{
								ScrollingElements((_arrayOfElements[currentElementNum].GetComponent<RectTransform>().rect.height * snapFactor) - _arrayOfElements[currentElementNum].GetComponent<RectTransform>().anchoredPosition.y); 
							}
							else
							{
								ScrollingElements((_arrayOfElements[currentElementNum].GetComponent<RectTransform>().rect.width * snapFactor) - _arrayOfElements[currentElementNum].GetComponent<RectTransform>().anchoredPosition.x); 
							}
			}
			
		}

		//Function to Lerp the Scrolling area over time
		void ScrollingElements(float position)
		{
			// Element 0's size sets the tolerance for every target element.
			if (isVertical)
			{
				//Check when the Scrolling position is similar but not equal to the elements Y position 
				if(Mathf.Abs(_scrollingPanel.anchoredPosition.y - position) < _arrayOfElements[0].GetComponent<RectTransform>().rect.height / 3 && IsButtonScroll)
				{
					//Now, we turn off the ButtonScroll feature since we are close to our desired element
					IsButtonScroll = false;
				}

				// At 60 fps with ScrollSpeed 5.5 about 9% of the remaining gap closes per frame,
				// so the approach slows and never lands exactly.
				float newY = Mathf.Lerp(_scrollingPanel.anchoredPosition.y, position, Time.deltaTime * ScrollSpeed);
				Vector2 newPosition = new Vector2(_scrollingPanel.anchoredPosition.x, newY);

				_scrollingPanel.anchoredPosition = newPosition;
			}
			else
			{
				//Check when the Scrolling position is similar but not equal to the elements X position 
				if(Mathf.Abs(_scrollingPanel.anchoredPosition.x - position) < _arrayOfElements[0].GetComponent<RectTransform>().rect.width / 3 && IsButtonScroll)
				{
					//Now, we turn off the ButtonScroll feature since we are close to our desired element
					IsButtonScroll = false;
				}

				float newX = Mathf.Lerp(_scrollingPanel.anchoredPosition.x, position, Time.deltaTime * ScrollSpeed);
				Vector2 newPosition = new Vector2(newX, _scrollingPanel.anchoredPosition.y);

				_scrollingPanel.anchoredPosition = newPosition;
			}
		}

		public int GetResults()
		{
			return result;
		}

		//Function to Snap to an Element
		public void SnapToElement(int element)
		{
			if (isVertical)
			{
				float newY = _arrayOfElements[0].GetComponent<RectTransform>().rect.height * element;
				Vector2 newPosition = new Vector2(_scrollingPanel.anchoredPosition.x, newY + 1);

				_scrollingPanel.anchoredPosition = newPosition;
			}
			else
			{
				// Content goes to index × element 0's size plus 1, e.g. element 3 with width 200
				// gives x = 601.
				float newX = _arrayOfElements[0].GetComponent<RectTransform>().rect.width * element;
				Vector2 newPosition = new Vector2(newX + 1, _scrollingPanel.anchoredPosition.y);

				_scrollingPanel.anchoredPosition = newPosition;
			}
		}
			
		//Function to Scroll to an Element (Used with Buttons or external call)
		public void ScrollToElement(int element)
		{
			// The index wraps: with five elements, -1 becomes 4 and 5 becomes 0.
			IsButtonScroll = true;

			//Restricting the Next and Previous buttons in the limit of the array length
			currentElementNum = Mathf.FloorToInt(Mathf.Repeat(element, _arrayOfElements.Length));
		}

		//Function to Scroll to an Next Element 
		public void ScrollNext()
		{	
			IsButtonScroll = true;
			
			//Restricting the Next and Previous buttons in the limit of the array length
			currentElementNum = Mathf.FloorToInt(Mathf.Repeat(currentElementNum + 1, _arrayOfElements.Length));

			//If user only can scroll by click, then we need to set other Element Button as current selection, prevent user unable to select same element as last selection is same as newly next element
			if(OnlyOnClick)
			{
				_arrayOfElements[currentElementNum].GetComponent<CategoryButton>()._catButton.isOn = true;
			}
			
		}
			
		//Function to Scroll to an Previous Element 
		public void ScrollPrev()
		{
			// From element 0 this wraps to the last element.
			IsButtonScroll = true;
			
			//Restricting the Next and Previous buttons in the limit of the array length
			currentElementNum = Mathf.FloorToInt(Mathf.Repeat(currentElementNum - 1, _arrayOfElements.Length));		
			
			//If user only can scroll by click, then we need to set other Element Button as current selection, prevent user unable to select same element as last selection is same as newly next element
			if(OnlyOnClick)
			{
				_arrayOfElements[currentElementNum].GetComponent<CategoryButton>()._catButton.isOn = true;
			}
		}


		//Function to get the element index of a vehicle category
		public int GetCategoryNumberForGarage (VehicleCategory cat)
		{
			// Returns 0 when no element's CategoryButton has this category, so an unmatched
			// category selects the first element.
			if(_arrayOfElements.Length > 0)
			{
				for(int i = 0; i < _arrayOfElements.Length; i++)
				{
					if(_arrayOfElements[i].GetComponent<CategoryButton>())
					{
						if(_arrayOfElements[i].GetComponent<CategoryButton>().CarCategory == cat)
						{
							return i;
						}
					}
				}
			}

			return 0;
		}

	}
}
