/*
 * Block that sets a still, grounded ball moving along its own Direction. With reduced motion off,
 * the scrolling belt is shown and initialized; with it on, a static renderer is shown instead. On
 * entry, after the base move and slope handling, a ball with Air 0 and Roll 0 is turned to the
 * block's Direction and given one roll step.
 */
using UnityEngine;

#pragma warning disable 0649

public class ConveyorBlock : ABlock
{
    [SerializeField] private SpriteScroller m_ConveyorScroller = null;
    [SerializeField] private MeshRenderer m_ReducedMotionRenderer = null;

    protected override void HandleInitialization()
    {
        bool reduceMotion = GolfManager.Instance.Options.IsReduceMotionOn;

        if (m_ConveyorScroller != null)
        {
            m_ConveyorScroller.gameObject.SetActive(reduceMotion == false);

            if (reduceMotion == false)
                m_ConveyorScroller.Initialize(this);
        }

        if (m_ReducedMotionRenderer != null)
        {
            m_ReducedMotionRenderer.gameObject.SetActive(reduceMotion == true);
        }
    }

    protected override void HandleEnter(Ball ball)
    {
        base.HandleEnter(ball);

        if (ball.Air == 0 && ball.Roll == 0)
        {
            ball.Direction = Data.Direction;
            ++ball.Roll;
        }
    }
}

#pragma warning restore 0649
