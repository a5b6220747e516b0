/*
 * Ball that damages the player: it shrinks to half size on Awake, spins its child model each
 * frame, and attacks the Player it touches. Hits on Enemy and SnowBall colliders pass through it,
 * and any other contact releases it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RoleBall : ISnowBall
{
    private Transform modelBall;
    private float vecX;
    private float vecY;
    private float vecZ;
    private float speed = 1000;

    protected override void Awake()
    {

        base.Awake();
        transform.localScale = Vector3.one * 0.5f;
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

    protected override void OnTriggerEnter(Collider other)
    {
        // Every contact except an Enemy shows the impact effect, including a hit on the player.
        if (!other.CompareTag("Enemy"))
        {
            PlayEffect();
        }
        if (other.CompareTag("Player"))
        {
            Atk(other.GetComponent<Player>());
        }
        else if (other.CompareTag("Plane"))
        {
            OnRelease();
        }
        else if (!other.CompareTag("Enemy") && !other.CompareTag("SnowBall")) {
            OnRelease();
        }
    }

    private void Update()
    {
        if (modelBall != null)
        {
            modelBall.Rotate(modelBall.forward * speed * Time.deltaTime);
        }
    }

   
   
}
