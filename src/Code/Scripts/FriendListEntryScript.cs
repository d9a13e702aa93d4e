/*
 * Drives one row of a friend list. Awake caches the child components by their fixed child order.
 * SetEntryValues fills the row from a FriendReference, places it, and links the layout controller
 * and its ScrollRect. SetLayout switches the checkbox look and the stats visibility for a
 * selection state. The pointer handlers report a tap to the controller. Drag and scroll events are
 * passed on to the ScrollRect, so the list still scrolls when a drag starts on a row.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FriendListEntryScript :
        MonoBehaviour,
        IPointerDownHandler,
        IPointerUpHandler,
        IBeginDragHandler,
        IDragHandler,
        IEndDragHandler,
        IScrollHandler,
        IPointerExitHandler
{
    public Sprite greenCheckboxSprite;
    /// <summary>
    /// Saved in Awake so the unselected and selected layouts can restore it after the green sprite
    /// was shown.
    /// </summary>
    private Sprite defaultCheckboxSprite;

    private GameObject StatsGroup;
    private FriendListLayoutController layoutControllerRef;

    private TextMeshProUGUI myUsernameTxt,
                            myNumberTxt,
                            myCrownsTxt,
                            myDeathsTxt;

    private Image myCheckbox,
                  myChickenIcon;


    private RectTransform myRectTransform;
    private ScrollRect ScrollParent;

    [HideInInspector]
    public FriendReference friendData;

    /// <summary>
    /// Set on pointer down and cleared by a drag start, the pointer leaving, or pointer up, so only
    /// a press released without those counts as a tap.
    /// </summary>
    private bool click;

    /// <summary>
    /// SetLayout compares against these tints to skip writes when the checkbox already shows them.
    /// </summary>
    private readonly Color32 checkOff = new Color32(45, 45, 45, 255);
    private readonly Color32 checkOn = new Color32(127, 165, 218, 255);
   private void Awake()
    {
        // Depends on child order: 0 username, 1 number, 2 checkbox, 3 stats group, whose children
        // are 0 crowns, 1 deaths, 2 chicken icon.
        myRectTransform = GetComponent<RectTransform>();
        myUsernameTxt = transform
                            .GetChild(0)
                            .GetComponent<TextMeshProUGUI>();
        myNumberTxt = transform
                            .GetChild(1)
                            .GetComponent<TextMeshProUGUI>();
        myCheckbox = transform
                            .GetChild(2)
                            .GetComponent<Image>();
        StatsGroup = transform
                            .GetChild(3)
                            .gameObject;
        myCrownsTxt = StatsGroup
                            .transform.GetChild(0)
                            .GetComponent<TextMeshProUGUI>();
        myDeathsTxt = StatsGroup
                            .transform.GetChild(1)
                            .GetComponent<TextMeshProUGUI>();
        myChickenIcon = StatsGroup
                            .transform.GetChild(2)
                            .GetComponent<Image>();

        defaultCheckboxSprite = myCheckbox.sprite;
    }

    public void SetEntryValues(
            FriendReference data,
            Transform parent,
            float verticalPosition,
            FriendListLayoutController controllerRef
        )
    {
        friendData = data;
        myUsernameTxt.text = friendData.friendName;
        myNumberTxt.text = "ID: " + friendData.friendNumber;
		myCrownsTxt.text = friendData.won.ToString();
		myDeathsTxt.text = friendData.lost.ToString();
        layoutControllerRef = controllerRef;
        SetPosition(parent,verticalPosition);

        // This only turns the icon on; any other value leaves it as it was.
        if(data.isChicken == "yes")
        {
            myChickenIcon.gameObject.SetActive(true);
        }
        //setting scroll rect component to forward pointer logic
        ScrollParent = controllerRef.GetComponent<ScrollRect>();
    }
    public void SetPosition(Transform parent, float newPosition)
    {
        // Reparent only when the parent differs, so repositioning within the same list skips the
        // extra call.
        if (transform.parent != parent)
        {
            transform.SetParent(parent);
        }
        // The position is measured downward from the parent's anchor: 120 gives an anchored
        // position of (0, -120).
        this.myRectTransform.anchoredPosition = new Vector2(0, -newPosition);
    }

    /// <summary>
    /// Passes only the friend's id; the controller decides what selection follows.
    /// </summary>
    private void CheckboxPressed()
    {
        layoutControllerRef.OnFriendSelected(friendData.GetFriendId());
    }

    // 1 = normal friends list
    // 2 = search results
    // 3 = called from outside friend list
    public void SetLayout(int mode)
    {
        switch (mode)
        {
            // Unselected: default sprite with a dark grey tint, and the stats are shown.
            case (int)FriendListSelectionLayout.unselected:
                {
                    if(myCheckbox.color != checkOff)
                    {
                        myCheckbox.sprite = defaultCheckboxSprite;
                        myCheckbox.color = checkOff;
                    }

                    if (!StatsGroup.activeSelf)
                    {
                        StatsGroup.SetActive(true);
                    }
                }
                break;
            // Green sprite with a white tint so it shows in its own colours; the stats are hidden.
            // The check uses the sprite, because the tint alone doesn't tell this state apart.
            case (int)FriendListSelectionLayout.firstOrLast:
                {
                    if(myCheckbox.sprite != greenCheckboxSprite)
                    {
                        myCheckbox.sprite = greenCheckboxSprite;
                        myCheckbox.color = Color.white;
                    }

                    if (StatsGroup.activeSelf)
                    {
                        StatsGroup.SetActive(false);
                    }
                }
                break;
            // Selected: default sprite with a blue tint, and the stats are shown. A mode that
            // matches no case changes nothing.
            case (int)FriendListSelectionLayout.selected:
            {
                if(myCheckbox.color != checkOn)
                {
                    myCheckbox.sprite = defaultCheckboxSprite;
                    myCheckbox.color = checkOn;
                }

                if (!StatsGroup.activeSelf)
                {
                    StatsGroup.SetActive(true);
                }
            }
            break;
        }
    }

    #region Input Interface
    public void OnPointerClick(PointerEventData eventData)
    {
        CheckboxPressed();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        ScrollParent. OnBeginDrag(eventData);
        // Starting a drag cancels the pending tap, so scrolling the list never selects a row.
        click = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        ScrollParent. OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        ScrollParent. OnEndDrag(eventData);
    }

    public void OnScroll(PointerEventData eventData)
    {
        ScrollParent. OnScroll(eventData);
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        click = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        click = false;
    }

    /// <summary>
    /// The controller is told only when no drag or exit cleared the flag since pointer down.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (click)
        {
            CheckboxPressed();
        }
        click = false;
    }
    #endregion
}
