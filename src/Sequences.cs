/*
 * Plays a DOTween sequence on pb when the object starts: it rises while turning, then squashes,
 * looping four times as a yoyo.
 */
using DG.Tweening;
using UnityEngine;

public class Sequences : MonoBehaviour
{
    // Start is called before the first frame update

    public Transform pb;

    void Start()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(pb.DOMoveY(2f, 1f));
        sequence.Join(pb.DORotate(new Vector3(0, 135, 0), 1f));
        sequence.Append(pb.DOScaleY(.2f, 1f));
        // Duration() is 2 seconds here, from two one-second steps, so the +4 X drift spans both
        // steps.
        sequence.Insert(0f, pb.DOMoveX(4, sequence.Duration()).SetRelative());


        sequence.SetLoops(4, LoopType
            .Yoyo);
    }
}
