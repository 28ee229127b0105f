/*
 * Eases the speed of several Animators toward a target over one second: setting targetSpeed starts
 * a DOTween tween whose steps write actualAnimatorsSpeed, which copies the value to every
 * animator.
 */
using DG.Tweening;
using UnityEngine;

public class CameraScanningIndicatorController : MonoBehaviour
{
    public Animator[] animators;

    [SerializeField]
    private float _actualAnimatorsSpeed = 1f;
    [SerializeField]
    private float _tatrgetSpeed = 1f;
    private Tweener speedTween;

    public float actualAnimatorsSpeed
    {
        get
        {
            return _actualAnimatorsSpeed;
        }

        set
        {
            // Only a changed value reaches the animators; every array slot must be assigned.
            if (_actualAnimatorsSpeed != value)
            {
                _actualAnimatorsSpeed = value;
                for (int a = 0; a < animators.Length; a++)
                {
                    animators[a].speed = _actualAnimatorsSpeed;
                }
            }
        }
    }

    public float targetSpeed
    {
        get
        { return _tatrgetSpeed; }
        set
        {
            if (_tatrgetSpeed != value)
            {
                _tatrgetSpeed = value;

                    // Killing the old tween first keeps two tweens from writing the speed at once.
                    if (speedTween != null) speedTween.Kill();
                    speedTween = DOTween.To(() => actualAnimatorsSpeed, x => actualAnimatorsSpeed = x, _tatrgetSpeed, 1f).SetEase(Ease.OutSine);
            }
        }
    }

    private void OnEnable()
    {
        // If targetSpeed is already 1, this does nothing; otherwise the speed eases back to 1.
        targetSpeed = 1f;
    }

    private void OnDisable()
    {
        targetSpeed = 1f;
    }

    private void OnDestroy()
    {
        if (speedTween != null) speedTween.Kill();
    }

    private void SetAnimatorsSpeed (float x)
    {
        actualAnimatorsSpeed = x;
    }
}
