/*
 * Shows one of three slide-in banners (early, perfect, late) with DOTween and fires a particle
 * burst alongside it. Each banner starts at startX with doubled width, slides in while its blur
 * fades, drifts slowly while a shine value runs from 0 to 1, then slides out to -startX while it
 * stretches and blurs again. Setup must run before any Play, and Start calls it, because it stores
 * each group's resting scale and the shared tween parameters. Playing a banner first stops all
 * three so only one animates at a time, then restarts the particles and schedules DisableParticles
 * after particleTime.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class ShiftDisplay : MonoBehaviour
{
    [Serializable]
    public class TweenParams
    {
        /// <summary>
        /// X values are in the group's local space; the end phase moves to -startX, so the default
        /// 1000 makes the banner leave at -1000, mirroring where it entered.
        /// </summary>
        public float startX = 1000f;

        public float initialMoveTargetX = 100f;
        public float initialMoveTime = 1f;
        /// <summary>
        /// The blur fade waits this long and then runs for initialMoveTime minus this delay, so it
        /// ends together with the move: 1 and 0.1 give a 0.9 s fade starting at 0.1 s.
        /// </summary>
        public float initialMoveBlurDelay = 0.1f;
        public DG.Tweening.Ease initialMoveEase = DG.Tweening.Ease.OutSine;

        public float slowMoveTargetX = -100f;
        public float slowMoveTime = 1f;
        public DG.Tweening.Ease slowMoveEase = DG.Tweening.Ease.Linear;

        public float endMoveTime = 1f;
        public DG.Tweening.Ease endMoveEase = DG.Tweening.Ease.InSine;

    }

    [Serializable]
    public class ShiftDisplayData
    {
        public Transform group;
        public SpriteRenderer normalSprite;
        public SpriteRenderer blurredSprite;

        /// <summary>
        /// Resting scale; Reset and the end phase both use it with x doubled.
        /// </summary>
        private Vector3 initialScale;

        private TweenParams tweenParams;

        public Sequence seq;

        public void Setup(TweenParams tweenParams)
        {
            this.tweenParams = tweenParams;
            // Captured before Reset stretches the group, so the stored scale is the resting one
            // and not the doubled one.
            initialScale = group.localScale;
            Reset();
        }

        /// <summary>
        /// Cross-fades the two sprites: 1 shows only the blurred sprite, 0 only the normal one, 0.3
        /// gives 0.3 and 0.7.
        /// </summary>
        private void SetBlurred(float blurProgress)
        {
            blurredSprite.SetSpriteAlpha(blurProgress);
            normalSprite.SetSpriteAlpha(1f - blurProgress);
        }

        private void Reset()
        {
            group.SetLocalPositionX(tweenParams.startX);
            group.localScale = new Vector3(initialScale.x * 2, initialScale.y, initialScale.z);

            SetShine(0f);
        }

        private void SetShine(float progress)
        {
            // Drives the "_Progress" shader property on the normal sprite's material, which the
            // slow phase animates from 0 to 1.
            normalSprite.material.SetFloat("_Progress", progress);
        }

        public void Play()
        {
            // Kills any running sequence so that two sequences never drive the same transform and
            // sprites at once.
            if (seq != null && seq.IsActive())
            {
                seq.Kill();
            }

            // Snaps back to the start pose so that a replay always begins off to the side,
            // stretched, with no shine.
            Reset();

            seq = DOTween.Sequence();

            //---------Initial
            seq.Append(group.DOLocalMoveX(tweenParams.initialMoveTargetX, tweenParams.initialMoveTime).SetEase(tweenParams.initialMoveEase));
            seq.Join(group.DOScale(initialScale, tweenParams.initialMoveTime).SetEase(tweenParams.initialMoveEase));
            // The blur runs backwards here, from fully blurred to sharp, as the banner settles.
            seq.Join(DOTween.To(SetBlurred, 1f, 0f, tweenParams.initialMoveTime - tweenParams.initialMoveBlurDelay).SetEase(tweenParams.initialMoveEase).SetDelay(tweenParams.initialMoveBlurDelay));

            //---------Slow
            seq.Append(group.DOLocalMoveX(tweenParams.slowMoveTargetX, tweenParams.slowMoveTime).SetEase(tweenParams.slowMoveEase));
            seq.Join(DOTween.To(SetShine, 0f, 1f, tweenParams.slowMoveTime).SetEase(DG.Tweening.Ease.Linear));

            //---------End
            seq.Append(group.DOLocalMoveX(-tweenParams.startX, tweenParams.endMoveTime).SetEase(tweenParams.endMoveEase));
            seq.Join(group.DOScale(new Vector3(initialScale.x * 2, initialScale.y, initialScale.z), tweenParams.endMoveTime).SetEase(tweenParams.endMoveEase));
            seq.Join(DOTween.To(SetBlurred, 0f, 1f, tweenParams.endMoveTime).SetEase(tweenParams.endMoveEase));
        }

        public void Stop()
        {
            if (seq != null && seq.IsActive())
            {
                seq.Kill();
                Reset();
            }
        }

    }

    public ShiftDisplayData early;
    public ShiftDisplayData perfect;
    public ShiftDisplayData late;

    public ParticleSystem particles;
    public float particleTime;

    public TweenParams tweenParams;

    private void Start()
    {
        Setup();
    }

    public void Setup()
    {
        early.Setup(tweenParams);
        perfect.Setup(tweenParams);
        late.Setup(tweenParams);
        
    }

    /// <summary>
    /// Stops every banner, the one about to play included, before starting the chosen one.
    /// </summary>
    private void Play(ShiftDisplayData displayData)
    {
        early.Stop();
        perfect.Stop();
        late.Stop();
        displayData.Play();

        // Clear drops any leftover particles so each call starts a fresh burst.
        particles.Clear();
        particles.Play();

        this.Reinvoke(DisableParticles, particleTime);
    }

    public void PlayEarly()
    {
        Play(early);
    }

    public void PlayPerfect()
    {
        Play(perfect);
    }

    public void PlayLate()
    {
        Play(late);
    }

    private void DisableParticles()
    {
        particles.Stop();
    }
}
