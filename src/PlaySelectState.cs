/*
 * Lets the player choose a card and a direction for the next shot. Entering binds the touch
 * panel's aim and launch events, the hand panel's card clicks and the top panel's undo button,
 * then selects the first sorted card; each update also reads controller input for direction, card
 * cycling, undo and launch. A launch with both a card and a direction raises OnFinished with that
 * pair, otherwise the hand panel flashes as invalid. Leaving clears the card and sets the
 * direction to None.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine;

using LSTools;

public class PlaySelectState : AGameState
{
    /// <summary>
    /// NE only for the first entry; HandleLeave sets it to None, so later entries start with no
    /// direction.
    /// </summary>
    private EDirection m_CurrentDirection = EDirection.NE;

    private Card m_CurrentCard = null;
    private LevelManager m_LevelMgr = null;
    private UIHandPanel m_HandPanel = null;
    private UIGameTouchPanel m_TouchPanel = null;
    private OptionsManager m_Options = null;

    public readonly AEvent<Card, EDirection> OnFinished = new AEvent<Card, EDirection>();
    public readonly AEvent OnUndoRequested = new AEvent();


    public PlaySelectState() : base(EGameStateID.PlaySelect) { }

    
    protected override void HandleEnter(AState prevState)
    {
        GameUIManager uiManager = GolfManager.Instance.Game.UI;

        m_HandPanel = uiManager.HandPanel;
        m_Options = GolfManager.Instance.Options;
        
        // Bind to direction events from touch panel
        HandleDirectionSelected(m_CurrentDirection, false);
        m_TouchPanel = uiManager.TouchPanel;
        m_Binder.Bind<EDirection, bool>(m_TouchPanel.OnDirectionChanged, HandleDirectionSelected);
        m_Binder.Bind(m_TouchPanel.OnAimStarted, HandleAimStarted);
        m_Binder.Bind(m_TouchPanel.OnLaunchRequested, HandleLaunchRequested);
        
        // Bind to events from hand panel
        m_Binder.Bind<Card>(m_HandPanel.OnCardClicked, HandleCardClicked);
        
        // Bind to undo events
        m_Binder.Bind(uiManager.TopPanel.OnUndoClicked, HandleUndoClicked);

        // Process card automatic selection on start
        m_LevelMgr = GolfManager.Instance.Game.LevelMgr;
        // m_CurrentCard is null on every entry, initially and after HandleLeave, so this runs
        // whenever a level manager exists.
        if (m_LevelMgr != null && m_CurrentCard == null)
        {
            // In a level with no moves made yet, the first card is selected with skipSFX set.
            bool selectSilent = m_LevelMgr.TotalMoveCountInLevel == 0;
            HandleCardClicked(0, selectSilent);
        }

        if (m_TouchPanel != null)
        {
            m_TouchPanel.SetMarkerValid(m_CurrentCard != null);
        }
    }

    protected override void HandleUpdate()
    {
        base.HandleUpdate();
        UpdateInput();
    }

    protected override void HandleLeave(AState nextState)
    {
        m_CurrentCard = null;
        m_CurrentDirection = EDirection.None;

        base.HandleLeave(nextState);
    }
    
    private void UpdateInput()
    {
        ControllerType lastInputSource = InputManager.GetLastActiveControllerType();
        if (lastInputSource != ControllerType.Custom)
        {
            Player player = InputManager.GetRewiredPlayer();
            UpdateDirectionInput(player, lastInputSource);
            UpdateCardInput(player);
            UpdateUndoInput(player);
            UpdateExecuteInput(player);
        }
    }
    
    private void UpdateDirectionInput(Player player, ControllerType inputSource)
    {
        if (player != null)
        {
            EDirection dir = EDirection.None;
            
            // A joystick sets the direction from the left stick on every update; other controllers
            // change it only on a button press.
            if (inputSource == ControllerType.Joystick)
            {
                dir = InputManager.GetLStickDirection();
            }
            else if (player.GetButtonDown("act_Up"))
            {
                // Up, Right, Down and Left map to NW, NE, SE and SW, one diagonal per button.
                dir = EDirection.NW;
            }
            else if (player.GetButtonDown("act_Right"))
            {
                dir = EDirection.NE;
            }
            else if (player.GetButtonDown("act_Down"))
            {
                dir = EDirection.SE;
            }
            else if (player.GetButtonDown("act_Left"))
            {
                dir = EDirection.SW;
            }

            if (dir != EDirection.None)
            {
                // With pull controls on, the chosen direction is reversed by DirectionHelper
                // before it is applied.
                HandleDirectionSelected(m_Options.PullControls ? DirectionHelper.GetReverseDirection(dir) : dir);
            }
        }
    }

    private void UpdateCardInput(Player player)
    {
        if (player.GetButtonDown("act_LB"))
        {
            ChangeCardSelection(-1);
        }
        else if (player.GetButtonDown("act_RB"))
        {
            ChangeCardSelection(+1);
        }
    }

    private void ChangeCardSelection(int offset)
    {
        // With nothing selected, either shoulder button picks the first sorted card with skipSFX
        // set.
        if (m_CurrentCard == null)
        {
            HandleCardClicked(0, true);
            return;
        }
        
        if (m_HandPanel != null)
        {
            List<Card> sortedCards = m_HandPanel.SortedCards;
            // Wraps around the sorted hand: with 3 cards, +1 from index 2 gives 3 and goes to 0,
            // and -1 from index 0 gives -1 and goes to 2. A current card missing from the list has
            // IndexOf -1, so +1 lands on 0.
            int newIdx = sortedCards.IndexOf(m_CurrentCard) + offset;
            if (newIdx < 0)
            {
                newIdx = sortedCards.Count - 1;
            }
            else if (newIdx >= sortedCards.Count)
            {
                newIdx = 0;
            }
            HandleCardClicked(newIdx, false);
        }
    }

    private void UpdateUndoInput(Player player)
    {
        if (player != null)
        {
            if (player.GetButtonDown("act_B") || player.GetButtonDown("act_Undo"))
            {
                HandleUndoClicked();
            }
        }
    }
    
    private void UpdateExecuteInput(Player player)
    {
        if (player != null)
        {
            if (player.GetButtonDown("act_A"))
            {
                HandleLaunchRequested();
            }
        }
    }
    
    private void CheckCardAutoSelect()
    {
        if (m_LevelMgr != null)
        {
            // Auto-select if only one card remains or all remaining cards are identical
            List<Card> hand = m_LevelMgr.CurrentCards;
            // One card left, or a hand whose cards all compare equal, selects index 0, since any
            // choice plays the same.
            if (hand.Count == 1 || CheckIfHandCardsAreIdentical())
            {
                HandleCardClicked(0, false);
            }
        }
    }

    private bool CheckIfHandCardsAreIdentical()
    {
        if (m_LevelMgr != null)
        {
            List<Card> hand = m_LevelMgr.CurrentCards;
            int cardCount = hand.Count;
            // An empty hand is not identical; a single card is, because the loop never runs.
            if (cardCount <= 0)
            {
                return false;
            }
            
            Card refCard = hand[0];
            for (int i = 1; i < cardCount; i++)
            {
                Card card = hand[i];
                // Every card is compared with the first using the default sort comparison; a null
                // on either side or any nonzero result means the hand differs.
                if (refCard == null  || card == null || Card.CardSorter.CompareDefault(refCard, card, false) != 0)
                {
                    return false;
                }
            }
        }

        return true;
    }
    
    private void HandleCardClicked(int i, bool skipSFX)
    {
        if (m_HandPanel != null)
        {
            List<Card> sortedCards = m_HandPanel.SortedCards;
            // Out-of-range indices are ignored, so callers may pass 0 for an empty hand.
            if (sortedCards != null && i >= 0 && i < sortedCards.Count)
            {
                Card card = sortedCards[i];
                HandleCardClicked(card, skipSFX);
            }
        }
    }

    private void HandleCardClicked(Card card)
    {
        HandleCardClicked(card, false);
    }

    public void HandleCardClicked(Card card, bool skipSFX)
    {
        // Clicking the card already selected doesn't reselect it, but the marker's validity is
        // still refreshed.
        if (card != m_CurrentCard)
        {
            m_CurrentCard = card;
            m_HandPanel.SelectCard(m_CurrentCard, skipSFX);
        }

        if (m_TouchPanel != null)
        {
            m_TouchPanel.SetMarkerValid(m_CurrentCard != null);
        }
    }
    
    private void HandleDirectionSelected(EDirection dir, bool canLaunch = true)
    {
        m_CurrentDirection = dir;

        if (m_LevelMgr != null)
        {
            BallAimVisual aimVisual = m_LevelMgr.CurrentLevel.Ball.AimVisual;

            if (aimVisual != null)
            {
                aimVisual.SetDirection(m_CurrentDirection);
                // The aim visual is hidden when canLaunch is false or the direction is None.
                aimVisual.SetVisible(canLaunch && dir != EDirection.None);
            }
        }
    }

    private void HandleUndoClicked()
    {
        OnUndoRequested.Invoke();
    }

    private void HandleAimStarted()
    {
    }

    private void HandleLaunchRequested()
    {
        // Both a card and a direction are needed; the direction stays None after each entry until
        // input sets one.
        if (m_CurrentCard != null && m_CurrentDirection != EDirection.None)
        {
            OnFinished.Invoke(m_CurrentCard, m_CurrentDirection);
            // The vibration follows only a valid launch.
            GolfManager.Instance.Vibrations.MediumImpact();
        }
        else
        {
            m_HandPanel.FlashInvalid();
        }
    }
}
