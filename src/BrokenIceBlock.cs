/*
 * Ice block variant with a broken state, shown by swapping between an open and a closed sprite. A
 * landing ball absorbs the move and queues a BrokenIceResetMoveAction instead of sliding; any
 * other entry slides as normal ice. The state is set to closed at initialization and again on
 * reset.
 */
using UnityEngine;

#pragma warning disable 0649

public class BrokenIceBlock : IceBlock
{
    [SerializeField] private SpriteRenderer m_IceBreakRenderer = null;

    [SerializeField] private Sprite m_ClosedSprite = null;
    [SerializeField] private Sprite m_OpenSprite = null;

    public bool IsBroken { get; private set; }

    public override bool AvoidBounceWhenLanding
    {
        get { return true; }
    }

    protected override void HandleInitialization()
    {
        base.HandleInitialization();

        SetBrokenState(false);
    }

    protected override void HandleIceSlide(Ball ball)
    {
        if (ball.IsLanding == true)
        {
            ball.AbsorbMove();
            ball.AddAction(new BrokenIceResetMoveAction(this, ball));
        }
        else
        {
            base.HandleIceSlide(ball);
        }
    }

    protected override void HandleReset()
    {
        base.HandleReset();
        SetBrokenState(false);
    }

    public void SetBrokenState(bool set)
    {
        IsBroken = set;
        m_IceBreakRenderer.sprite = set ? m_OpenSprite : m_ClosedSprite;
    }
}

#pragma warning restore 0649
