/*
 * Area-effect snowball that, on any trigger contact, checks a sphere of radius 10 centred 1.5
 * units below itself and hits every enemy inside at once. Awake points the child "ball" model in a
 * random direction, and Update spins it each frame. Release follows the same pooled path as the
 * base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BombBall : ISnowBall
{
    private Transform modelBall;
    private float vecX;
    private float vecY;
    private float vecZ;
    private float speed = 1000;

    protected override void Awake()
    {

        base.Awake();

        modelBall = transform.Find("ball");
        vecX = UnityEngine.Random.Range(-90f, 90f);
        vecY = UnityEngine.Random.Range(-90f, 90f);
        vecZ = UnityEngine.Random.Range(-90f, 90f);
        modelBall.forward = new Vector3(vecX, vecY, vecZ);
    }

    protected override void AfterAtk()
    {
        base.AfterAtk();
    }


    protected override void PlayEffect()
    {
        base.PlayEffect();
    }


    protected override void OnTriggerEnter(Collider other)
    {
        Vector3 pos = transform.position;
        Vector3 posOne = new Vector3(pos.x, pos.y - 1.5f, pos.z);
        // Example: a ball at y=4 tests a sphere centred at y=2.5, so colliders within 10 units of
        // that point count.
        Collider[] coliders = Physics.OverlapSphere(posOne, 10f);
        List<ICharacter> chas = new List<ICharacter>();
        chas.Clear();
        foreach (Collider col in coliders)
        {
            // Any AirBox in range cancels the whole blast: the ball returns to the pool with no
            // effect and no damage, even if enemies were also found.
            if (col.tag == "AirBox")
            {
                    OnRelease();
                   return;
            }
            else
            {
                if (col.tag == "Enemy")
                {
                    chas.Add(col.GetComponent<ICharacter>());
                }
            }
        }
        // Contact with the player shows no effect, and if no enemies are in range the ball is also
        // kept alive.
        if (!other.CompareTag("Player"))
        {
            PlayEffect();
        }
        if (chas.Count > 0)
        {
            // Atk ends by releasing the ball through AfterAtk.
            Atk(chas.ToArray());
        }
        else {
            if (!other.CompareTag("Player"))
            {
                OnRelease();
            }
        }
    }
    protected override void OnRelease()
    {
        RemoveComponent<Rigidbody>();
        RemoveComponent<ISnowBall>();
        CurveTool line = transform.GetComponentInChildren<CurveTool>();
        if (line != null) Destroy(line.gameObject);
        UnityInstanceBase<PoolTool>.Instance.UnSpawn(
          this.gameObject);
    }
    private void Update()
    {
        if (modelBall != null) {
            // The spin is scaled by frame time and is purely visual.
            modelBall.Rotate(modelBall.forward * speed * Time.deltaTime);
        }
    }

    protected override void BeforeAtk()
    {
        base.BeforeAtk();
    }

    public override void Atk(params ICharacter[] otherChas)
    {
        base.Atk(otherChas);
    }
}
