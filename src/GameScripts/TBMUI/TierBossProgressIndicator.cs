/*
 * Shows a player's progress through a tier's bosses. Setup puts each boss's map object under its
 * picture slot, greys out and checks off beaten bosses, and puts padlocks in front of later ones.
 * AnimateForNext then plays the finishing of the current boss: a shine fade, then a fade to
 * grayscale with a checkmark pop. Unless that boss is the last, it then unlocks the next one. The
 * tween callbacks all read currentBossPic, which each sequence sets first, so Setup must run
 * before any animation.
 */
using UnityEngine;
using System.Linq;
using DG.Tweening;

public class TierBossProgressIndicator : MonoBehaviour {
    public SpriteRenderer[] tierBossPics;
    public Renderer[] lines; // Between the boss pics
    public SpriteRenderer[] checkmarks;
    private bool lockpadSet = false;
    public GameObject[] lockpads;
    public ParticleSystem lockParticles;

    int currentBossIndex;
    SpriteRenderer currentBossPic;
    
    public void Setup( int currentBoss, string[] tierBossIds ) {
        // Setup start boss pics and current highlighted boss.
        for ( int i = 0; i < tierBossPics.Length; i++ ) {
            Renderer thisPic = tierBossPics[i];
            // Set start boss pics.
            GameObject thisBoss = Instantiate( MenuSprites.Instance.GetMapGameObject( tierBossIds[i] ) ) as GameObject;
            thisBoss.transform.parent = tierBossPics[i].transform;
            thisBoss.transform.localPosition = new Vector3( 0f, -20.3f, 1f );
            thisBoss.transform.localScale = Vector3.one * 0.93f;
            foreach( Transform child in thisBoss.transform.GetComponentsInChildren<Transform>( true ) ) child.gameObject.layer = LayerMask.NameToLayer( "RaceLoader" );
            // thisPic is replaced by the new boss object's renderer, so the shader and tint
            // changes go to the boss, not to the slot sprite.
            thisPic = thisBoss.GetComponentInChildren<Renderer>();
            thisPic.material.shader = Shader.Find( "Unlit/Transparent Texture Tint Grayscale" );
            // With currentBoss 2, slots 0 and 1 are beaten (checkmark, grayscale), slot 2 is white
            // with no padlock, and slots 3 and up are dimmed and padlocked.
            if ( currentBoss > i ) {
                checkmarks[i].enabled = true;
                lines[i].SetMaterialAlpha( 0.5f );

                thisPic.material.SetFloat( "_GrayscaleFactor", 1f );

                if( i > 0 ) {
                    // lockpads[i - 1] sits in front of slot i, so lockpads needs one entry fewer
                    // than tierBossPics.
                    lockpads[i - 1].SetActive( false );
                }
            }
            else {
                thisPic.material.SetFloat( "_GrayscaleFactor", 0f );
                checkmarks[i].enabled = false;

                if( i > 0 ) {
                    if( currentBoss != i ) {
                        lockpads[i - 1].SetActive( true );
                        thisPic.material.color = new Color( 0.5f, 0.5f, 0.5f );
                    } else {
                        lockpads[i - 1].SetActive( false );
                        thisPic.material.color = Color.white;
                    }
                }
            }
        }

        if( lockParticles ) {
            // The particles go to the first padlock still shown, the one AnimPadlock will open
            // next.
            for( int i = 0; i < lockpads.Length; i++ ) {
                if( lockpads[i].activeSelf ) {
                    lockParticles.transform.SetPositionX( lockpads[i].transform.position.x );
                    break;
                }
            }
        }

        currentBossIndex = currentBoss;
    }

    public void AnimateForNext( float delay ) {
        this.Invoke( AnimateForNext, delay );
    }

    public void AnimateForNext() {
        // The callbacks find the MeshRenderer among this slot's children, which is the boss object
        // added in Setup.
        currentBossPic = tierBossPics[currentBossIndex];

        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(DOTween.To(
            AnimCurrentBossShine,
            1,
            0f,
            0.3f
        ));

        mySequence.Append(DOTween.To(
            AnimCurrentBossGrayscale,
            0f,
            1f,
            0.3f
        ));

        // Join runs the checkmark pop alongside the grayscale tween instead of after it.
        mySequence.Join( GetCheckmarkAnim( 0.3f ) );

        // Only a boss with a slot after it chains into AnimateForNextBoss, which reads the slot at
        // currentBossIndex + 1.
        if( currentBossIndex < tierBossPics.Length - 1 ) {
            mySequence.OnComplete( AnimateForNextBoss );
        }
        
    }

    void AnimateForNextBoss() {
        // Animate
        currentBossPic = tierBossPics[currentBossIndex + 1];

        AnimPadlock();

        Transform mainIlTransform = currentBossPic.transform;
        // The scale is captured before the bump so the last step returns the picture to its own
        // size.
        Vector3 targetScale = mainIlTransform.localScale;

        Sequence mySequence = DOTween.Sequence();
        // The 0.5 second delay lets the padlock start dropping before the bump.
        mySequence.Append( mainIlTransform.DOScale( targetScale * 1.3f, 0.3f ).SetDelay( 0.5f ) );
        mySequence.Join( DOTween.To(
            AnimCurrentBossColor,
            1f,
            0f,
            0.3f
        ) );

        mySequence.Append( DOTween.To(
            AnimCurrentBossShine,
            1,
            0f,
            0.3f
        ) );

        mySequence.Append( mainIlTransform.DOScale( targetScale, 0.3f ) );
        mySequence.Play();
    }

    void AnimCurrentBossShine( float progress ) {
        currentBossPic.GetComponentInChildren<MeshRenderer>().material.SetFloat( "_Progress", progress );
    }
    void AnimCurrentBossGrayscale( float progress ) {
        currentBossPic.GetComponentInChildren<MeshRenderer>().material.SetFloat( "_GrayscaleFactor", progress );
    }
    void AnimCurrentBossColor( float progress ) {
        // progress 1 gives the grey (0.5, 0.5, 0.5) used for locked bosses, and 0 gives white, so
        // tweening 1 to 0 undoes that dimming.
        currentBossPic.GetComponentInChildren<MeshRenderer>().material.color = Color.Lerp( Color.white, new Color(0.5f,0.5f,0.5f), progress );
    }
    Tweener GetCheckmarkAnim( float time ) {
        checkmarks[currentBossIndex].enabled = true;
        Transform cmTransform = checkmarks[currentBossIndex].transform;
        Vector3 origScale = cmTransform.localScale;
        // Zeroing the scale after saving it makes the checkmark grow from nothing back to its set
        // size.
        cmTransform.localScale = Vector3.zero;
        return cmTransform.DOScale( origScale, time ).SetEase(Ease.OutBack, 3f);
    }

    void AnimPadlock() {
        // This padlock is the one in front of the slot at currentBossIndex + 1.
        GameObject lockpad = lockpads[currentBossIndex];
        lockpad.GetComponent<SpriteRenderer>().sprite = MenuSprites.Instance.iconUnlock;

        lockParticles.Emit( 20 );
        // SetRelative makes -200 an offset from the padlock's current local Y.
        lockpad.transform.DOLocalMoveY( -200, 0.5f )
            .SetEase(Ease.InBack)
            .SetRelative();
    }
}
