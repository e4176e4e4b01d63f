/*
 * Runs a two-step input tutorial as a small state machine driven by MoveToNextTutorialStage. Stage
 * 0 shows the aim hand and stripes, stage 1 the curve hand and stripes, and any later stage hides
 * everything and resets to 0. Every tween it starts, including the delayed text updates, uses this
 * component as its DOTween id, so one DOTween.Kill(this) stops a whole stage. With
 * IsSecondTutorial set, it also switches TrajectoryDesigner's dot guides for each stage. The
 * context-menu methods jump to a stage by setting TutorialStage before advancing.
 */
using DG.Tweening;
using EasyEditor;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    [Header("Input Tutorial")]
    public GameObject SwipeHand1; // aim
    public float SwipeDuration = 3f;
    public float SwipeHand1FinalPos = -2f;
    public SpriteMask Stripes1Mask;

    public GameObject SwipeHand2; // curve
    public float SwipeHand2FinalPos = -2f;    
    public SpriteMask Stripes2Mask;

    public Text TutorialText;
    public Ease SwipeEase;

    [ReadOnly] public int TutorialStage;
    public bool IsSecondTutorial;

    Vector3 m_SwipeHand1OriginalPos;
    Vector3 m_SwipeHand2OriginalPos;


    public void Awake()
    {
        // When unset in the inspector, the text is looked up through FindObjectTag with
        // Tags.StrikesValueText.
        if (TutorialText == null) 
            TutorialText = gameObject.FindObjectTag<Text>(Tags.StrikesValueText);

        // disable input hands
        SwipeHand1.SetActive(false);
        SwipeHand2.SetActive(false);

        // Start positions are captured here so each run of stage 0 can put both hands back before
        // they loop.
        m_SwipeHand1OriginalPos = SwipeHand1.transform.position;
        m_SwipeHand2OriginalPos = SwipeHand2.transform.position;

        Stripes1Mask.transform.parent.gameObject.SetActive(false);
        Stripes2Mask.transform.parent.gameObject.SetActive(false);
        // Each stage tweens alphaCutoff from this 1 down to 0 over SwipeDuration, in step with its
        // hand.
        Stripes1Mask.alphaCutoff = 1;
        Stripes2Mask.alphaCutoff = 1;
    }

    public void MoveToNextTutorialStage()
    {
        // no need to do any tutorial stages.
        if (DataManager.Instance.HasDoneTutorial || GameManager.Instance.CurrentGame == GameManager.Instance.GiftGame)
            return;

        // Reached only when the tutorial is unfinished and the current game is not the gift game.
        // Otherwise TutorialStage stays as it was.
        if (TutorialStage == 0)
        {
            Stripes1Mask.transform.parent.gameObject.SetActive(true);
            SwipeHand1.transform.position = m_SwipeHand1OriginalPos;
            SwipeHand2.transform.position = m_SwipeHand2OriginalPos;
            Stripes1Mask.alphaCutoff = 1;

            SwipeHand1.SetActive(true);
            // SetLoops(-1) with the default Restart loop type snaps the hand back to its start
            // after each swipe, for as long as the stage lasts.
            SwipeHand1.transform.DOMoveZ(SwipeHand1FinalPos, SwipeDuration).SetEase(SwipeEase).SetLoops(-1).SetId(this);

            DOTween.To(() => Stripes1Mask.alphaCutoff, x => Stripes1Mask.alphaCutoff = x, 0f, SwipeDuration).SetEase(SwipeEase).SetLoops(-1).SetId(this);

            showTutorialText("1. Drag to Aim");

            TutorialStage++;

            if (IsSecondTutorial)
            {
                Singleton<TrajectoryDesigner>.Instance.DotsTutorialParentStage1.gameObject.SetActive(true);
                Singleton<TrajectoryDesigner>.Instance.DotsTutorialParentStage2.gameObject.SetActive(false);
            }
        }
        else if (TutorialStage == 1)
        {
            // Kills the stage-0 hand, mask and pending text tweens before the curve stage starts.
            DOTween.Kill(this);
            SwipeHand1.SetActive(false);
            Stripes1Mask.transform.parent.gameObject.SetActive(false);
            Stripes2Mask.transform.parent.gameObject.SetActive(true);
            // Resetting the now-hidden stage-0 mask leaves it ready for the next run.
            Stripes1Mask.alphaCutoff = 1;

            SwipeHand2.SetActive(true);
            Stripes2Mask.alphaCutoff = 1;
            SwipeHand2.transform.DOMoveX(SwipeHand2FinalPos, SwipeDuration).SetEase(SwipeEase).SetLoops(-1).SetId(this);

            DOTween.To(() => Stripes2Mask.alphaCutoff, x => Stripes2Mask.alphaCutoff = x, 0f, SwipeDuration).SetEase(SwipeEase).SetLoops(-1).SetId(this);

            showTutorialText("2. Drag to Curve");

            TutorialStage++;

            if (IsSecondTutorial)
            {
                Singleton<TrajectoryDesigner>.Instance.DotsTutorialParentStage1.gameObject.SetActive(false);
                Singleton<TrajectoryDesigner>.Instance.DotsTutorialParentStage2.gameObject.SetActive(true);
            }
        }
        else
        {
            // Any stage value other than 0 or 1 lands here, so EndTutorial or a third call cleans
            // up and returns to stage 0.
            DOTween.Kill(this);
            SwipeHand1.SetActive(false);
            SwipeHand2.SetActive(false);
            Stripes1Mask.transform.parent.gameObject.SetActive(false);
            Stripes2Mask.transform.parent.gameObject.SetActive(false);

            TutorialStage = 0;

            if (IsSecondTutorial)
            {
                Singleton<TrajectoryDesigner>.Instance.DotsTutorialParentStage1.gameObject.SetActive(false);
                Singleton<TrajectoryDesigner>.Instance.DotsTutorialParentStage2.gameObject.SetActive(false);
            }
        }
    }

    void showTutorialText(string i_Text)
    {
        // Under this id, so the next stage's DOTween.Kill(this) stops a text not shown yet.
        DOVirtual.DelayedCall(.35f, () =>
        {
            TutorialText.text = i_Text;
            // Resetting to Vector3.one makes every pulse start from the same size.
            TutorialText.transform.localScale = Vector3.one;
            // The target is 1.1 times this component's own scale. Two yoyo loops grow the text
            // once and return it to Vector3.one; with a unit-scale manager, that is 1 to 1.1 and
            // back.
            TutorialText.transform.DOScale(this.transform.localScale * 1.1f, .25f).SetLoops(2, LoopType.Yoyo);
        }).SetId(this);
    }


    [ContextMenu("StartTutorial")]
    public void StartTutorial()
    {
        TutorialStage = 0;
        MoveToNextTutorialStage();
    }

    [ContextMenu("TutorialPart2")]
    public void TutorialPart2()
    {
        TutorialStage = 1;
        MoveToNextTutorialStage();
    }

    [ContextMenu("EndTutorial")]
    public void EndTutorial()
    {
        // Stage 2 falls into the cleanup branch. Like the other two context-menu methods, this
        // keeps the TutorialStage set here even when MoveToNextTutorialStage returns early.
        TutorialStage = 2;
        MoveToNextTutorialStage();
    }
}
