/*
 * Sizes and orients a treadmill platform and passes direction changes to its TreadmillEffector.
 * Because it also runs in edit mode, Update and OnValidate keep the walk collider, side walls and
 * effector colliders matched to TreadmillSize while the level is edited.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[ExecuteInEditMode]
public class Treadmill : MonoBehaviour
{
    public bool RightDirection;
    public TreadmillEffector TreadmillEffector;
    public CastleSettings settings { get; set; }

    [HideInInspector]
    public List<SpriteRenderer> ChildSprites = new List<SpriteRenderer>();

    public float TreadmillSize;
    public CapsuleCollider2D ColliderWalk;
    public Transform SlipperyWallR;
    public Transform SlipperyWallL;
    public GameObject EffectorCollidersGO;
    CapsuleCollider2D[] effectorColliders;

    Animator[] animators;

    void Awake()
    {
        settings = Resources.Load("Settings/Castle Settings") as CastleSettings;

        // TreadmillEffector.Start reads settings and RightDirection through this back-reference,
        // so it relies on this Awake running before that Start.
        TreadmillEffector.Treadmill = this;

        animators = GetComponentsInChildren<Animator>();
        for (int i = 0; i < animators.Length; i++)
        {
            ChildSprites.Add(animators[i].GetComponent<SpriteRenderer>());
        }

        for (int i = 0; i < ChildSprites.Count; i++)
            ChildSprites[i].flipX = !RightDirection;
    }
    IEnumerator Start()
    {
        effectorColliders = EffectorCollidersGO.GetComponents<CapsuleCollider2D>();
        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlayEvent("Treadmill_LOOP", gameObject);
    }

    public void ChangeDirection()
    {
        AudioManager.Instance.PlayEvent("Treadmill_Lever", gameObject);
        for (int i = 0; i < ChildSprites.Count; i++)
            ChildSprites[i].flipX = !RightDirection;
        TreadmillEffector.ChangeDirection();
    }

    void Update()
    {
        // In edit mode Start may not have filled the array before the first resize.
        if (effectorColliders == null)
            effectorColliders = EffectorCollidersGO.GetComponents<CapsuleCollider2D>();

        ChangeCollidersSize();
    }

    void ChangeCollidersSize()
    {
        if (ColliderWalk != null)
        {
            Vector2 sizer = new Vector2(TreadmillSize, 0.2f);
            ColliderWalk.size = sizer;
        }

        if (SlipperyWallL != null && SlipperyWallR != null)
        {
            // The walls sit half the width from the centre on each side, so a TreadmillSize of 6
            // places them at x = -3 and x = 3.
            Vector3 posL = new Vector3(-(TreadmillSize / 2), 0, 0);
            Vector3 posR = new Vector3((TreadmillSize / 2), 0, 0);
            SlipperyWallL.transform.localPosition = posL;
            SlipperyWallR.transform.localPosition = posR;
        }
        Vector2 effectorSize = new Vector2(TreadmillSize, 0.2f);
        for (int i = 0; i < effectorColliders.Length; i++)
        {
            effectorColliders[i].size = effectorSize;
        }
    }

    void OnValidate()
    {
        effectorColliders = EffectorCollidersGO.GetComponents<CapsuleCollider2D>();
        ChangeCollidersSize();
    }
}
