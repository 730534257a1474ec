/*
 * Spawns particleTotalCount copies of a prefab as children along a horizontal strip and sways them
 * from side to side. Each item keeps its spawn origin, a random lifetime between minLifetime and
 * maxLifetime, and a timer. While the timer runs, x follows a sine of time around the origin. When
 * it expires, the item respawns at a new random x and restarts its ParticleSystem, if it has one.
 * Spawned objects are destroyed along with this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class shake : MonoBehaviour
{
    [Header("粒子基础设置")]
    public GameObject particlePrefab;
    public int particleTotalCount = 50;
    public float generateRangeX = 10f;
    public float generateY;
    public float generateZ;

    [Header("左右摇晃设置")]
    public float shakeRangeX = 5f;
    public float shakeSpeed = 2f;

    [Header("生命周期设置")]
    public float minLifetime = 2f;
    public float maxLifetime = 5f;

    private List<ParticleItem> particleItemList = new List<ParticleItem>();

    private class ParticleItem
    {
        public GameObject obj;
        public Vector3 originPos;
        public float lifetime;
        public float timer;
    }

    void Start()
    {
        InitAllParticles();
    }

    void Update()
    {
        UpdateAllParticles();
    }

    void InitAllParticles()
    {
        for (int i = 0; i < particleTotalCount; i++)
        {
            // The spawn x is uniform across generateRangeX centred on 0, so 10 gives −5 to 5; the
            // spawn position is in world space.
            float randomX = Random.Range(-generateRangeX / 2f, generateRangeX / 2f);
            Vector3 spawnPos = new Vector3(randomX, generateY, generateZ);

            GameObject newParticle = Instantiate(particlePrefab, spawnPos, Quaternion.identity, transform);
            newParticle.name = "Particle_" + i;

            ParticleItem item = new ParticleItem();
            item.obj = newParticle;
            item.originPos = spawnPos;
            item.lifetime = Random.Range(minLifetime, maxLifetime);
            item.timer = 0f;

            particleItemList.Add(item);
        }
    }

    void UpdateAllParticles()
    {
        foreach (ParticleItem item in particleItemList)
        {
            // Skips items whose object has already been destroyed.
            if (item.obj == null) continue;

            item.timer += Time.deltaTime;
            if (item.timer >= item.lifetime)
            {
                ResetParticle(item);
            }
            else
            {
                // Adding originPos.x to the phase puts particles out of step. With shakeRangeX 5,
                // x sways up to 5 to either side of the origin, with a period of 2π/shakeSpeed,
                // about 3.1 s at speed 2.
                float shakeOffset = Mathf.Sin(Time.time * shakeSpeed + item.originPos.x) * shakeRangeX;
                item.obj.transform.position = new Vector3(
                    item.originPos.x + shakeOffset,
                    item.originPos.y,
                    item.originPos.z
                );
            }
        }
    }

    void ResetParticle(ParticleItem item)
    {
        item.timer = 0f;
        item.lifetime = Random.Range(minLifetime, maxLifetime);
        float randomX = Random.Range(-generateRangeX / 2f, generateRangeX / 2f);
        item.originPos = new Vector3(randomX, generateY, generateZ);
        item.obj.transform.position = item.originPos;

        ParticleSystem ps = item.obj.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            // Stopping and then playing restarts emission at the new spot.
            ps.Stop();
            ps.Play();
        }
    }

    void OnDestroy()
    {
        foreach (ParticleItem item in particleItemList)
        {
            if (item.obj != null)
            {
                Destroy(item.obj);
            }
        }
        particleItemList.Clear();
    }
}
