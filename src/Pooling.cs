/*
 * Recycles blood particle and bullet objects, with two collections per kind: a stack of spare
 * objects and a queue of in-use ones in the order they were handed out. Creating takes a spare if
 * one exists, otherwise reuses the oldest in-use object, and puts it at the back of the queue.
 * Retrieve returns an object to the spare stack and rebuilds the queue without it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Pooling : MonoBehaviour
{
    private static Pooling instance;
    
    [SerializeField]
    private GameObject bloodParticles;
    private const int maxBloodParticles = 100;
    private Stack<GameObject> unusedBloods;
    private Queue<GameObject> usedBloods;

    [SerializeField]
    private GameObject bulletPrefab;
    private const int maxBullets = 100;
    private Stack<GameObject> unusedBullets;
    private Queue<GameObject> usedBullets;


    void Awake()
    {
        instance = this;
    }

    public static Pooling Instance
    {
        get { return instance; }
    }

    public void CreateBlood(Vector2 pos, int amt, Color color)
    {
        for (int i = 0; i < amt; i++)
            CreateOneBlood(pos, color);
    }
    
    private void CreateOneBlood(Vector2 pos, Color color)
    {
        GameObject bloodGO = null;
        if (unusedBloods.Count > 0)
        {
            bloodGO = unusedBloods.Pop();
        }
        else
        {
            // With no spares, the oldest in-use object is reused; Dequeue throws if the queue is
            // also empty.
            bloodGO = usedBloods.Dequeue();
        }

        // insert at the back of the queue
        usedBloods.Enqueue(bloodGO);

        // initialise that blood object
        bloodGO.transform.position = pos;
        bloodGO.SetActive(true);
        // Blood gets its color through Initialise, whereas bullets are returned for the caller to
        // set up.
        bloodGO.GetComponent<Blood>().Initialise(color);
    }

    public Bullet CreateBullet(Vector2 pos)
    {
        GameObject bulletGO = null;
        if (unusedBullets.Count > 0)
        {
            bulletGO = unusedBullets.Pop();
        }
        else
        {
            bulletGO = usedBullets.Dequeue();
        }

        // insert at the back of the queue
        usedBullets.Enqueue(bulletGO);

        // initialise that bullet object
        bulletGO.transform.position = pos;
        bulletGO.SetActive(true);

        return bulletGO.GetComponent<Bullet>();
    }

    /// <summary>
    /// Moves the object from the used queue back to the spare stack.
    /// </summary>
    public void Retrieve(Poolable obj)
    {
        // bullet case
        if (obj is Bullet)
        {
            unusedBullets.Push(obj.gameObject);
            // Rebuilding the queue is linear in its size but keeps the other objects in their
            // original order, so the oldest is still the next one reused.
            usedBullets = new Queue<GameObject>(usedBullets.Where(go => go != obj.gameObject));
        }
        else if (obj is Blood)
        {
            unusedBloods.Push(obj.gameObject);
            usedBloods = new Queue<GameObject>(usedBloods.Where(go => go != obj.gameObject));
        }
    }
}
