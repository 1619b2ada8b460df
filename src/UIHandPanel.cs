using System.Collections.Generic;
using UnityEngine;
using LSTools;

/// <summary>
/// Class that shows the cards in the hand: one view and one anchor per card, laid out in sorted order
/// </summary>
public class UIHandPanel : AUIPanel
{
    // Event Fields
    public readonly AEvent<Card> OnCardClicked = new AEvent<Card>();

    // UI References
    [SerializeField] private RectTransform m_AnchorContainer;
    [SerializeField] private RectTransform m_ViewContainer;
    [SerializeField] private UICardAnchor m_AnchorTemplate;
    [SerializeField] private UICardView m_ViewTemplate;
    [SerializeField] private float m_CardSpacing = 160;

    // Properties
    public List<Card> SortedCards { get; } = new List<Card>();

    /// <summary>
    /// A card in the hand with its view and anchor; the view is set up once the panel is active.
    /// </summary>
    private class CardSlot
    {
        public UICardView View;
        public UICardAnchor Anchor;
        public bool IsSetup;
        public float DespawnTimer;
    }

    // Internal Values
    private readonly Dictionary<Card, CardSlot> m_Slots = new Dictionary<Card, CardSlot>();
    private readonly List<CardSlot> m_DespawningSlots = new List<CardSlot>();
    private readonly Card.CardSorter m_Sorter = new Card.CardSorter();
    private LevelManager m_LevelMgr;
    private WorldPaletteData m_Palette;
    private Card m_SelectedCard;
    private int m_CardsAddedThisFrame;

    private const string CARD_NAME_FORMAT = "Card {0}";
    private const string REMOVED_NAME_SUFFIX = " (removed)";
    /// <summary>
    /// Long enough for a removed view to follow its anchor's despawn offset down.
    /// </summary>
    private const float DESPAWN_DURATION = .5f;

    private readonly AEventBinder m_Binder = new AEventBinder();

    //------------------------------------------
    //			AUIPanel Functions
    //------------------------------------------
    public override void Initialize()
    {
        base.Initialize();

        // The templates only serve as sources for clones
        m_AnchorTemplate.gameObject.SetActive(false);
        m_ViewTemplate.gameObject.SetActive(false);

        m_LevelMgr = GolfManager.Instance.Game.LevelMgr;
        m_Binder.Bind<Level>(m_LevelMgr.OnLevelLoaded, HandleLevelLoaded);
        m_Binder.Bind<Card>(m_LevelMgr.OnCardAdded, HandleCardAdded);
        m_Binder.Bind<Card, bool>(m_LevelMgr.OnCardRemoved, HandleCardRemoved);
        m_Binder.Bind<Card>(m_LevelMgr.OnCurrentExecutedCardSet, HandleCurrentExecutedCardSet);
    }

    public override void Uninitialize()
    {
        m_Binder.Unbind();

        base.Uninitialize();
    }

    protected override void Update()
    {
        base.Update();

        // Views of cards added while the panel was inactive are set up now that it is active
        int setupCount = 0;
        for (int i = 0; i < SortedCards.Count; i++)
        {
            CardSlot slot = m_Slots[SortedCards[i]];
            if (!slot.IsSetup)
            {
                SetupSlot(SortedCards[i], slot, setupCount++);
            }
        }

        UpdateDespawningSlots();
    }

    private void LateUpdate()
    {
        m_CardsAddedThisFrame = 0;
    }

    //------------------------------------------
    //		UIHandPanel Functions
    //------------------------------------------
    public void SelectCard(Card card, bool skipSFX)
    {
        CardSlot slot;
        if (m_SelectedCard != null && m_Slots.TryGetValue(m_SelectedCard, out slot))
        {
            SetSlotSelection(slot, false);
        }

        m_SelectedCard = card;
        if (m_SelectedCard != null && m_Slots.TryGetValue(m_SelectedCard, out slot))
        {
            SetSlotSelection(slot, true);
        }

        if (!skipSFX)
        {
            GolfManager.PlaySFX(ESFXType.CardSelect);
        }
    }

    public void FlashInvalid()
    {
        CardSlot slot;
        if (m_SelectedCard != null && m_Slots.TryGetValue(m_SelectedCard, out slot) && slot.IsSetup)
        {
            slot.View.FlashInvalidColor();
        }

        GolfManager.PlaySFX(ESFXType.CardInvalid);
    }

    //--------------------------
    //		Event Handling
    //--------------------------
    private void HandleLevelLoaded(Level level)
    {
        m_Palette = (level != null && level.Data != null) ? level.Data.GetPalette() : null;

        foreach (CardSlot slot in m_Slots.Values)
        {
            if (slot.IsSetup)
            {
                slot.View.SetPalette(m_Palette);
            }
        }
    }

    private void HandleCardAdded(Card card)
    {
        CardSlot slot = new CardSlot();
        slot.Anchor = Instantiate(m_AnchorTemplate, m_AnchorContainer);
        slot.Anchor.gameObject.SetActive(true);
        slot.View = Instantiate(m_ViewTemplate, m_ViewContainer);
        slot.View.gameObject.SetActive(true);

        // Named by the card so it can be found; an equal card already in the hand adds the id
        string name = string.Format(CARD_NAME_FORMAT, card);
        foreach (CardSlot other in m_Slots.Values)
        {
            if (other.View.gameObject.name == name)
            {
                name += " #" + card.Id;
                break;
            }
        }
        slot.View.gameObject.name = name;
        slot.Anchor.gameObject.name = name + " Anchor";
        slot.View.OnClicked.Bind(HandleCardViewClicked);

        m_Slots[card] = slot;
        SortedCards.Add(card);
        SortedCards.Sort(m_Sorter);
        UpdateLayout();

        // Views need an active panel to start their spawn animation
        if (gameObject.activeInHierarchy)
        {
            SetupSlot(card, slot, m_CardsAddedThisFrame++);
        }
    }

    private void HandleCardRemoved(Card card, bool force)
    {
        CardSlot slot = m_Slots[card];
        m_Slots.Remove(card);
        SortedCards.Remove(card);
        if (m_SelectedCard == card)
        {
            m_SelectedCard = null;
        }

        if (force || !slot.IsSetup || !gameObject.activeInHierarchy)
        {
            DestroySlot(slot);
        }
        else
        {
            // The anchor leaves the layout and drops; the view follows it down before both go
            slot.View.gameObject.name += REMOVED_NAME_SUFFIX;
            slot.Anchor.SetDespawn();
            slot.View.UnparentAnchor();
            slot.DespawnTimer = DESPAWN_DURATION;
            m_DespawningSlots.Add(slot);

            GolfManager.PlaySFX(ESFXType.CardRemove);
        }

        UpdateLayout();
    }

    private void HandleCurrentExecutedCardSet(Card card)
    {
        // The card is played; clearing the executed card makes no sound
        if (card != null)
        {
            GolfManager.PlaySFX(ESFXType.CardClick);
        }
    }

    private void HandleCardViewClicked(Card card)
    {
        // Views of removed cards may still be clicked while they leave
        if (m_Slots.ContainsKey(card))
        {
            OnCardClicked.Invoke(card);
        }
    }

    //--------------------------
    //		Helpers
    //--------------------------
    private void SetupSlot(Card card, CardSlot slot, int cardsAddedThisFrame)
    {
        // Views only follow their anchor while visible
        slot.View.Show(true);
        slot.View.Setup(card, slot.Anchor, cardsAddedThisFrame);
        slot.View.SetPalette(m_Palette);
        slot.IsSetup = true;

        if (card == m_SelectedCard)
        {
            SetSlotSelection(slot, true);
        }
    }

    private void SetSlotSelection(CardSlot slot, bool set)
    {
        // A view not set up yet takes the selection in SetupSlot
        if (!slot.IsSetup)
        {
            return;
        }

        slot.View.SetSelection(set);
        if (set)
        {
            slot.Anchor.SetSelection(true);
        }
        else
        {
            slot.Anchor.ResetSelection();
        }
    }

    /// <summary>
    /// Lines the anchors up in sorted order, centred on the anchor container, and keeps the
    /// children in that order.
    /// </summary>
    private void UpdateLayout()
    {
        float start = -(SortedCards.Count - 1) * m_CardSpacing * .5f;
        for (int i = 0; i < SortedCards.Count; i++)
        {
            CardSlot slot = m_Slots[SortedCards[i]];
            slot.Anchor.Transform.localPosition = new Vector3(start + i * m_CardSpacing, 0, 0);
            slot.Anchor.Transform.SetSiblingIndex(i);
            slot.View.Transform.SetSiblingIndex(i);
        }
    }

    private void UpdateDespawningSlots()
    {
        for (int i = m_DespawningSlots.Count - 1; i >= 0; i--)
        {
            CardSlot slot = m_DespawningSlots[i];
            slot.DespawnTimer -= Time.deltaTime;
            if (slot.DespawnTimer <= 0)
            {
                m_DespawningSlots.RemoveAt(i);
                DestroySlot(slot);
            }
        }
    }

    private void DestroySlot(CardSlot slot)
    {
        if (slot.View != null)
        {
            Destroy(slot.View.gameObject);
        }

        if (slot.Anchor != null)
        {
            Destroy(slot.Anchor.gameObject);
        }
    }
}
