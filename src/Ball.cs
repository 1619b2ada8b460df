/*
 * Controls a golf ball on a block grid: each shot is first simulated in full, then played back
 * visually. Launch copies the card's Air and Roll, then steps from block to block, calling Exit
 * and Enter on each block. Those blocks receive the ball and can change its counters and direction
 * or queue actions through its public members. The resulting ActionQueue is then run frame by
 * frame by a coroutine that also spawns a trail, spins the sprites and raises
 * OnActionQueueFinished when done. Helper methods place the ball between the ground and a peak
 * height, scale its shadow, run the wall-bounce squash, manage trails and start or stop looping
 * terrain sounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Ball : LSTools.CachedMonoBehaviour
{
    [SerializeField]
    Transform m_BallVisuals = null;

    [SerializeField]
    Transform m_BallTransform = null;

    [SerializeField]
    Transform m_BallSprites = null;

    [SerializeField]
    Transform m_ShadowTransform = null;

    [SerializeField]
    List<SpriteRenderer> m_Renderers = new List<SpriteRenderer>();

    [SerializeField]
    ParticleSystem m_HitParticles = null;

    [SerializeField]
    TrailRenderer m_TrailTemplate = null;

    [SerializeField]
    [Range(0.05f, 1f)]
    float m_WallBounceAnimDuration = 0.5f;

    [SerializeField]
    AnimationCurve m_WallBounceAnimCurve = AnimationCurve.Linear(0, 0, 1f, 1f);

    [SerializeField]
    ParticleSystem m_WallBounceParticles = null;

    [SerializeField]
    BallAimVisual m_AimVisual = null;

    /// <summary>
    /// Every trail created since the last ClearActiveTrails, including detached ones, so they can
    /// all be destroyed together.
    /// </summary>
    [NonSerialized]
    List<TrailRenderer> m_ActiveTrails = new List<TrailRenderer>();

    public readonly LSTools.AEvent OnActionQueueFinished = new LSTools.AEvent();

    /// <summary>
    /// The trail currently parented to the ball; it is null between shots, so the next
    /// CreateNewTrail spawns a fresh one.
    /// </summary>
    [NonSerialized]
    TrailRenderer m_CurrentTrail = null;

    ABlock m_CurrentLogicBlock = null;
    ActionQueue m_ActionQueue = null;
    Coroutine m_ActionQueueCoroutine = null;

    Vector3 m_InitialShadowScale = Vector3.one;
    /// <summary>
    /// Shadow scale multiplier at ground level (x) and at peak height (y).
    /// </summary>
    static readonly Vector2 SHADOW_SCALE_RANGE = new Vector2(1f, 0.5f);

    Coroutine m_MoveRotationAnimCoroutine = null;
    /// <summary>
    /// The spin advances 30 degrees each time more than 0.15 s has passed, which gives a stepped
    /// rotation rather than a smooth one.
    /// </summary>
    const float BALL_ROTATION_DELAY = 0.15f;
    const float BALL_ROTATION_OFFSET = 30f;

    Coroutine m_WallBounceAnimCoroutine = null;

    public BallAimVisual AimVisual { get { return m_AimVisual; } }

    //================================================================================
    //================================================================================

    public EDirection Direction { get; set; }
    public int Air { get; set; }
    public int Roll { get; set; }
    public bool InAir { get; private set; }
    /// <summary>
    /// True while the ball is still flagged airborne but has no Air left, that is, while it is
    /// coming down.
    /// </summary>
    public bool IsLanding { get { return InAir && Air <= 0; } }
    public bool IsOutOfBounds { get; private set; } = false;
    public bool JustBouncedOffWall { get; private set; } = false;

    public ABlock CurrentLogicBlock
    {
        get
        {
            return m_CurrentLogicBlock;
        }

        set
        {
            // Every assignment shifts the old block into PrevLogicBlock, so code reading the ball
            // can see where it came from.
            PrevLogicBlock = m_CurrentLogicBlock;
            m_CurrentLogicBlock = value;
        }
    }

    public ABlock PrevLogicBlock { get; set; }
    public ABlock StartMoveBlock { get; private set; }
    public ABlock LastSafeBlock { get; set; }
    public ABlock CurrentVisualBlock { get; set; }
    public EBlockTerrainType CurrentTerrainType { get; private set; }
    public int HighestVisualElevation { get; set; }
    public float LastBaseMovementElevation { get; set; }

    //================================================================================
    // Init

    public void Initialize(ABlock block)
    {
        SetCurrentTerrainType(EBlockTerrainType.None);

        // Captured before ForcePosition because SetShadowScale multiplies this value; reading it
        // afterwards could capture an already scaled shadow.
        m_InitialShadowScale = m_ShadowTransform.localScale;
        ForcePosition(block);
        // Clears leftover Air and Roll so the ball starts at rest.
        AbsorbMove();

        m_TrailTemplate.gameObject.SetActive(false);
        UnparentCurrentTrail();
    }

    public void Uninitialize()
    {
        StopTerrainTypeSounds();
    }

    public void ForcePosition(ABlock block, bool forcePrev = true)
    {
        CurrentLogicBlock = block;
        CurrentVisualBlock = block;
        SetVisualPosition(block.GetBallRootMidPosition(), block.GetBallVisualElevation(false));

        // With forcePrev, PrevLogicBlock equals the current block, so no earlier block appears to
        // have been left.
        if (forcePrev)
        {
            PrevLogicBlock = CurrentLogicBlock;
        }
    }

    public void SetVisualPosition(Vector3 rootPos, float elvRatio)
    {
        Transform.position = rootPos;

        float min_height = Transform.position.y;
        // Peak height is counted in block elevations: the highest block seen this shot plus an
        // extra air margin.
        float max_height = ABlock.BLOCK_ELEVATION * (HighestVisualElevation + ABlock.BALL_AIR_EXTRA_ELEVATION);

        // An elvRatio of 0 keeps the ball at the root height and 1 puts it at the peak; 0.5 places
        // it halfway between.
        float height = Mathf.Lerp(min_height, max_height, elvRatio);
        m_BallTransform.position = new Vector3(
            m_BallTransform.position.x,
            height,
            m_BallTransform.position.z
        );

        SetShadowScale(elvRatio);
    }

    public void SetShadowScale(float ratio)
    {
        // Example: ratio 0 keeps the initial scale, 1 halves it, and 0.5 gives 0.75 of it.
        float scale_ratio = Mathf.Lerp(SHADOW_SCALE_RANGE.x, SHADOW_SCALE_RANGE.y, ratio);
        m_ShadowTransform.localScale = (m_InitialShadowScale * scale_ratio);
    }

    public void SetShadowVisibility(bool set)
    {
        m_ShadowTransform.gameObject.SetActive(set);
    }

    public void Launch(Card card, EDirection dir)
    {
        Direction = dir;
        Air = card.Air;
        Roll = card.Roll;
        InAir = false;
        JustBouncedOffWall = false;

        // A new queue for each shot; the simulation below appends to it through AddAction.
        m_ActionQueue = new ActionQueue();

        // Starts the peak height reference at the launch block's elevation.
        HighestVisualElevation = CurrentLogicBlock.GetVisualElevation();

        Level level = GolfManager.Instance.Game.LevelMgr.CurrentLevel;
        StartMoveBlock = CurrentLogicBlock;
        LastSafeBlock = StartMoveBlock;

        // Only one hit sound plays: air takes priority over roll, and a shot with neither makes no
        // sound.
        if (Air > 0)
        {
            GolfManager.PlaySFX(ESFXType.BallAirHit);
        }
        else if (Roll > 0)
        {
            GolfManager.PlaySFX(ESFXType.BallRollHit);
        }

        // A short pause opens the queue before any movement plays.
        AddAction(new PauseAction(0.1f));

        int step_count = 0;
        // step_count caps the simulation at 999 steps, so blocks that keep restoring Air or Roll
        // cannot loop forever.
        while ((Air > 0 || Roll > 0) && step_count < 999)
        {
            // Only a grounded, flat block that allows it becomes the fallback safe block.
            if (Air <= 0 && CurrentLogicBlock.IsSloped == false && CurrentLogicBlock.CanBeSafe == true)
            {
                LastSafeBlock = CurrentLogicBlock;
            }

            // Air and Roll are never changed in this loop body. The loop ends only when the
            // blocks' Exit or Enter calls lower them, or at the 999 cap.
            CurrentLogicBlock.Exit(this);
            // InAir is recomputed after Exit, so a last Air point spent during Exit already counts
            // as grounded.
            InAir = (Air > 0);

            // Exit may have used up the remaining moves, in which case no next block is entered.
            if (Air > 0 || Roll > 0)
            {
                ABlock next_block = level.GetBlockInDirection(CurrentLogicBlock, Direction);
                // Only a rolling ball is stopped by an elevation difference; an airborne one
                // passes over it. A stopped ball re-enters its own block with its direction
                // reversed and a bounce animation queued.
                if (InAir == false && next_block.CheckElevationDifference(CurrentLogicBlock, Direction) == false)
                {
                    next_block = CurrentLogicBlock;
                    Direction = DirectionHelper.GetReverseDirection(Direction);

                    AddAction(new BallWallbounceAnimAction(this, Direction));
                    // The flag stays true only during that Enter call, so the block can react to
                    // the bounce.
                    JustBouncedOffWall = true;
                }

                next_block.Enter(this);
                JustBouncedOffWall = false;
            }

            step_count++;
        }

        // Reset so the simulated flight state does not carry into playback or the next shot.
        InAir = false;
        m_ActionQueueCoroutine = StartCoroutine(ExecuteActionQueue());
    }

    public void AddAction(AAction action)
    {
        m_ActionQueue.AddAction(action);
    }

    public bool CancelExecution()
    {
        // Stopping mid-queue skips the remaining actions and does not raise OnActionQueueFinished.
        if (m_ActionQueueCoroutine != null)
        {
            StopCoroutine(m_ActionQueueCoroutine);
            ResetWallBounceAnim();
            FinishExecution();
            return true;
        }

        return false;
    }

    IEnumerator ExecuteActionQueue()
    {
        CreateNewTrail();
        m_HitParticles.Play();
        PlayMoveRotationAnim();

        if (m_ActionQueue != null)
        {
            bool result = false;
            // Each frame advances the queue once; Update returning true means every action has
            // finished.
            while (result == false)
            {
                result = m_ActionQueue.Update();
                yield return null;
            }
        }

        FinishExecution();
        OnActionQueueFinished?.Invoke();
    }

    void FinishExecution()
    {
        m_ActionQueueCoroutine = null;
        UnparentCurrentTrail();
        FinishMoveRotationAnim();
        SetShadowVisibility(true);
        SetCurrentTerrainType(EBlockTerrainType.None);
    }

    public void ConsumeMove()
    {
        if (Air > 0)
        {
            Air--;

            // The fall-short sound is queued rather than played, so it sounds when playback
            // reaches this step, and only on a block that can be safe.
            if (Air <= 0 && m_CurrentLogicBlock.CanBeSafe == true)
            {
                AddAction(new PlaySFXAction(ESFXType.BallFallShort));
            }
        }
        else
        {
            // Air is always spent before Roll.
            Roll--;
        }
    }

    public void AbsorbMove()
    {
        Air = 0;
        Roll = 0;
    }

    public void SetOutOfBounds(bool oob)
    {
        IsOutOfBounds = oob;

        // Being out of bounds hides every ball sprite; null entries are skipped.
        for (int i = 0; i < m_Renderers.Count; i++)
        {
            SpriteRenderer renderer = m_Renderers[i];
            if (renderer != null)
            {
                renderer.gameObject.SetActive(!oob);
            }
        }
    }

    public void CreateNewTrail()
    {
        if (m_CurrentTrail == null)
        {
            // Cloned next to the template and activated, because the template itself is kept
            // inactive.
            m_CurrentTrail = Instantiate(m_TrailTemplate, m_TrailTemplate.transform.parent);
            m_CurrentTrail.gameObject.SetActive(true);
            m_ActiveTrails.Add(m_CurrentTrail);
        }
    }

    public void UnparentCurrentTrail()
    {
        if (m_CurrentTrail != null)
        {
            // Detaching leaves the trail where it is in the world, so the path stays drawn while
            // the next shot gets a new trail.
            m_CurrentTrail.transform.parent = null;
            m_CurrentTrail = null;
        }
    }

    public void ClearActiveTrails()
    {
        for (int i = 0; i < m_ActiveTrails.Count; i++)
        {
            TrailRenderer trail = m_ActiveTrails[i];
            if (trail != null)
            {
                Destroy(trail.gameObject);
            }
        }

        m_ActiveTrails.Clear();
    }

    public void SetCurrentTerrainType(EBlockTerrainType type)
    {
        SetCurrentTerrainType(type, -1, true);
    }

    public void SetCurrentTerrainType(EBlockTerrainType type, int air, bool isLanding)
    {
        // A landing always counts as a change, so a looping sound can restart even when the
        // terrain stays the same.
        bool dirty = (CurrentTerrainType != type) || isLanding;

        if (dirty)
        {
            // The previous terrain's loop is stopped before the type changes.
            if (CurrentTerrainType == EBlockTerrainType.Ice)
            {
                GolfManager.StopSFX(ESFXType.IceSlide);
            }
            else if (CurrentTerrainType == EBlockTerrainType.Conveyor)
            {
                GolfManager.StopSFX(ESFXType.Conveyor);
            }

            CurrentTerrainType = type;

            // The new loop starts only on a landing or when the ball has no Air. The one-argument
            // overload passes -1 and true, so it always stops the current loop, and for None it
            // starts nothing.
            if (isLanding || air <= 0)
            {
                if (CurrentTerrainType == EBlockTerrainType.Ice)
                {
                    GolfManager.PlaySFX(ESFXType.IceSlide);
                }
                else if (CurrentTerrainType == EBlockTerrainType.Conveyor)
                {
                    GolfManager.PlaySFX(ESFXType.Conveyor);
                }
            }
        }
    }

    public void StopTerrainTypeSounds()
    {
        GolfManager.StopSFX(ESFXType.IceSlide);
        GolfManager.StopSFX(ESFXType.Conveyor);
    }

    public void PlayWallBounceAnim(EDirection dir)
    {
        ResetWallBounceAnim();

        m_WallBounceParticles.Play();

        if (dir != EDirection.None)
        {
            // NW and SE squash along X and other directions along Z; None plays only the
            // particles.
            bool use_X = (dir == EDirection.NW || dir == EDirection.SE);
            m_WallBounceAnimCoroutine = StartCoroutine(Cor_WallBounceAnim(use_X));
        }
    }

    IEnumerator Cor_WallBounceAnim(bool useX)
    {
        float timer = 0f;
        Vector3 scale = Vector3.one;

        // The curve value becomes the scale on one axis for m_WallBounceAnimDuration seconds; at
        // half the duration, for example, the curve is read at 0.5.
        while (timer < m_WallBounceAnimDuration)
        {
            float nt = (timer / m_WallBounceAnimDuration);
            float val = m_WallBounceAnimCurve.Evaluate(nt);

            if (useX)
            {
                scale.x = val;
            }
            else
            {
                scale.z = val;
            }

            m_BallVisuals.localScale = scale;

            timer += Time.deltaTime;
            yield return null;
        }

        // Full size is restored because the loop exits before the curve is read at its end.
        m_BallVisuals.localScale = Vector3.one;
        m_WallBounceAnimCoroutine = null;
    }

    void ResetWallBounceAnim()
    {
        m_BallVisuals.localScale = Vector3.one;
        m_WallBounceParticles.Stop();

        if (m_WallBounceAnimCoroutine != null)
        {
            StopCoroutine(m_WallBounceAnimCoroutine);
            m_WallBounceAnimCoroutine = null;
        }
    }



    void PlayMoveRotationAnim()
    {
        // Any previous spin is stopped first, so two coroutines never rotate the sprites at once.
        FinishMoveRotationAnim();
        m_MoveRotationAnimCoroutine = StartCoroutine(Cor_MoveRotationAnim());
    }

    IEnumerator Cor_MoveRotationAnim()
    {
        float timer = 0;

        // Runs until FinishMoveRotationAnim stops it.
        while (true)
        {
            if (timer > BALL_ROTATION_DELAY)
            {
                timer = 0;
                // Adds 30 degrees around z each step; twelve steps make a full turn.
                m_BallSprites.localRotation = Quaternion.Euler(
                    0, 0,
                    m_BallSprites.localEulerAngles.z + BALL_ROTATION_OFFSET);
            }

            timer += Time.deltaTime;
            yield return null;
        }
    }

    void FinishMoveRotationAnim()
    {
        if (m_MoveRotationAnimCoroutine != null)
        {
            StopCoroutine(m_MoveRotationAnimCoroutine);
            m_MoveRotationAnimCoroutine = null;
        }
    }
}
