/*
 * Builds a scrolling credits list from CreditsData each time the panel is shown, but only when the
 * language differs from the last build. Each section adds a localized heading and a text block. A
 * closing heading and a button for a special level follow. With autoscroll on, Update moves the
 * credits container every frame at a speed set by UpdateScrollSpeed. HandleScrollValueChanged puts
 * focus on the special button near the end, and requests from that button leave through
 * OnLevelRequested with a click sound.
 */
using LSTools;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIMenuCreditsPanel : AUIPanel
{
    [SerializeField] private CreditsData m_CreditsData;
    [SerializeField] private bool m_Autoscroll;

	[SerializeField] private RectTransform m_CreditsDir;
	[SerializeField] private LocalizedTMP_Text m_SectionNameTemplate;
	[SerializeField] private TMP_Text m_BlockTemplate;

   [Header("Special Level")] 
   [SerializeField] private LevelData m_SpecialLevelData;
   [SerializeField] private RectTransform m_LevelButtonContainer;
   [SerializeField] private UILevelButton m_LevelButtonTemplate;
   [SerializeField] protected AudioSource m_LevelButtonClickSFX;

   /// <summary>
   /// Scroll y at or below this value puts focus on the special level button in
   /// HandleScrollValueChanged.
   /// </summary>
   [SerializeField] private float m_SelectSpecialLevelPositionThreshold;

    /// <summary>
    /// Every object created for the credits, tracked so ClearCredits can destroy them before a
    /// rebuild.
    /// </summary>
    [NonSerialized] private List<GameObject> m_CreditsObjects = new List<GameObject>();
	/// <summary>
	/// Language of the last build; empty means nothing has been built yet.
	/// </summary>
	[NonSerialized] private string m_PrevLanguage = string.Empty;

    private GameObject m_SpecialLevelButton;

    public readonly AEvent<LevelData> OnLevelRequested = new AEvent<LevelData>();

    private const float DEFAULT_SCROLL_SPEED = 50;
    private const float MAX_SCROLL_SPEED = 1500;

    /// <summary>
    /// Signed speed in units per second; negative values move the container downward.
    /// </summary>
    private float m_ScrollSpeed = DEFAULT_SCROLL_SPEED;

    protected override bool m_InitializeVisible => false;

	/// <summary>
	/// Hides the templates and the button container so only their clones appear in the credits.
	/// </summary>
	public override void Initialize()
	{
        base.Initialize();
        
        if(m_SectionNameTemplate != null)
		{
            m_SectionNameTemplate.gameObject.SetActive(false);
		}

        if(m_BlockTemplate != null)
		{
            m_BlockTemplate.gameObject.SetActive(false);
		}

        if(m_LevelButtonContainer != null)
        {
            m_LevelButtonContainer.gameObject.SetActive(false);
        }

        if (m_LevelButtonTemplate != null)
        {
            m_LevelButtonTemplate.gameObject.SetActive(false);
        }
	}

    protected override void Update()
    {
        base.Update();

        if(m_Autoscroll)
        {
            UpdateScroll();
        }
    }

    protected override void HandleShow()
	{
        base.HandleShow();

        PrepareCredits();
    }

    private void PrepareCredits()
    {
        if (m_CreditsData != null)
        {
            // Builds on the first show and again whenever the language changed since the last
            // build. For example, switching language between two shows rebuilds everything, while
            // reopening in the same language keeps the existing objects.
            if (string.IsNullOrEmpty(m_PrevLanguage) || m_PrevLanguage != LocalizationManager.Language)
            {
                ClearCredits();

                // Each clone is parented to m_CreditsDir in turn, so this call order is the order
                // of the children.
                InstantiateBlock(m_CreditsData.Developers.GetCredits());
                InstantiateSection(m_CreditsData.Music);
                InstantiateSection(m_CreditsData.Sound);
                InstantiateSection(m_CreditsData.Tools);
                InstantiateSection(m_CreditsData.AdditionalProduction);
                InstantiateSection(m_CreditsData.AdditionalArt);
                InstantiateSection(m_CreditsData.PromoArt);
                InstantiateSection(m_CreditsData.Localization);
                InstantiateSection(m_CreditsData.Testers);
                InstantiateSection(m_CreditsData.Special);
                InstantiateSection(m_CreditsData.Cats);
                InstantiateSection(m_CreditsData.Assets);
                // Blank three-line blocks add spacing around the closing heading and the special
                // level button.
                InstantiateBlock("\n\n\n");

                InstantiateSectionName(m_CreditsData.AndYou.Name);
                InstantiateBlock("\n\n\n");

                //Special Level
                InstantiateSpecialLevelButton();

                InstantiateBlock("\n\n\n");

                m_PrevLanguage = LocalizationManager.Language;
            }
        }
    }

    /// <summary>
    /// Clones the heading template and sets its localization key; a null or empty key adds nothing.
    /// </summary>
    private void InstantiateSectionName(string key)
    {
        if(m_SectionNameTemplate != null && !string.IsNullOrEmpty(key))
        {
            LocalizedTMP_Text tmpText = Instantiate(m_SectionNameTemplate, m_CreditsDir);
            tmpText.SetKey(key);
            tmpText.gameObject.SetActive(true);

            m_CreditsObjects.Add(tmpText.gameObject);
        }
    }

    /// <summary>
    /// Clones the plain text template; null or empty text adds nothing, so an empty section leaves
    /// no block.
    /// </summary>
    private void InstantiateBlock(string text)
    {
        if (m_BlockTemplate != null && !string.IsNullOrEmpty(text))
        {
            TMP_Text tmpText = Instantiate(m_BlockTemplate, m_CreditsDir);
            tmpText.text = text;
            tmpText.gameObject.SetActive(true);

            m_CreditsObjects.Add(tmpText.gameObject);
        }
    }

    private void InstantiateSection(ACreditsSection section)
    {
        if(section != null)
        {
            InstantiateSectionName(section.SectionKey);
            InstantiateBlock(section.GetCredits());
        }
    }

    private void InstantiateSpecialLevelButton()
    {
        if(m_LevelButtonContainer != null && m_LevelButtonTemplate != null && m_SpecialLevelData != null)
        {
            RectTransform buttonContainer = Instantiate(m_LevelButtonContainer, m_CreditsDir);
            buttonContainer.gameObject.SetActive(true);

            // Only the container is tracked; the button is its child, so destroying the container
            // removes both.
            m_CreditsObjects.Add(buttonContainer.gameObject);

            var levelButton = Instantiate(m_LevelButtonTemplate, buttonContainer);

            levelButton.Initialize();

            levelButton.SetLevel(m_SpecialLevelData);

            // Pointer enter and selection both play the select sound.
            levelButton.OnEnter.Bind(HandleLevelButtonSelected);
            levelButton.OnSelected.Bind(HandleLevelButtonSelected);
            levelButton.OnLevelRequested.Bind(HandleLevelRequested);

            levelButton.gameObject.SetActive(true);

            //Hack to stretch the level button
            Vector2 levelButtonSizeDelta = levelButton.RectTransform.sizeDelta;
            // Widens the button to 300 units after its own setup has run.
            levelButtonSizeDelta.x = 300;
            levelButton.RectTransform.sizeDelta = levelButtonSizeDelta;

            // Kept so HandleScrollValueChanged can compare it with the current focus and set focus
            // to it.
            m_SpecialLevelButton = levelButton.gameObject;
        }
    }

    /// <summary>
    /// Destroys the tracked objects, skipping null entries such as objects already destroyed.
    /// </summary>
    private void ClearCredits()
    {
		for(int i = 0; i < m_CreditsObjects.Count; i++)
		{
            GameObject creditsObject = m_CreditsObjects[i];

            if(creditsObject != null)
			{
                Destroy(creditsObject);
			}
		}
    }

    public void UpdateScrollSpeed(float factor)
    {
        // Maps the factor to a speed. Magnitude 0.5 gives 775, and 1 or more gives 1500 because
        // Lerp clamps. The sign sets the direction, so -0.5 gives -775, and 0 gives 50 upward
        // because Mathf.Sign(0) is 1.
        m_ScrollSpeed = Mathf.Lerp(DEFAULT_SCROLL_SPEED, MAX_SCROLL_SPEED, Mathf.Abs(factor)) * Mathf.Sign(factor);
    }

	private void UpdateScroll()
	{
		if(m_CreditsDir != null)
		{
			RectTransform rTransform = m_CreditsDir.transform as RectTransform;

            Vector3 rTransformPos = rTransform.localPosition;
			// Frame-rate independent: moves m_ScrollSpeed units per second upward.
			rTransformPos.y += Time.deltaTime * m_ScrollSpeed;
			rTransform.localPosition = rTransformPos;
		}      
	}

    private void HandleLevelButtonSelected(LSTools.UIButton button)
    {
        // No select sound while fingers are on the screen, so a touch tap plays only the click
        // sound from HandleLevelRequested.
        if(InputManager.GetTouchCount() == 0)
        {
            GolfManager.PlaySFX(ESFXType.ButtonSelect);
        }
    }

    private void HandleLevelRequested(LevelData data)
    {
        GolfManager.PlaySFX(ESFXType.LevelButtonClick);

        OnLevelRequested.Invoke(data);
    }

    /// <summary>
    /// Resets local position and scale and zeroes sizeDelta; with stretch anchors, this makes the
    /// rect match its new parent.
    /// </summary>
    public void ResizeAfterReparenting()
    {
        RectTransform rTransform = this.Transform as RectTransform;

        if(rTransform != null)
        {
            rTransform.localPosition = Vector3.zero;
            rTransform.sizeDelta = Vector2.zero;
            rTransform.localScale = Vector3.one;
        }
    }

    public void HandleScrollValueChanged(Vector2 position)
    {
        if(EventSystem.current == null)
        {
            return;
        }

        var currentSelectedGameObject = EventSystem.current.currentSelectedGameObject;

        // At or below the threshold, focus is forced onto the special button. Above it, focus is
        // cleared only if the special button holds it, so other selections are kept.
        if (position.y <= m_SelectSpecialLevelPositionThreshold)
        {
            if (currentSelectedGameObject != m_SpecialLevelButton)
            {
                EventSystem.current.SetSelectedGameObject(m_SpecialLevelButton);
            }
        }else
        {
            if (currentSelectedGameObject == m_SpecialLevelButton)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
        }
    }
}
