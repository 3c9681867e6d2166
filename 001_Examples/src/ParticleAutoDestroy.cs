using UnityEngine;

/// <summary>
/// Removes an effect's GameObject once its ParticleSystem has stopped playing.
/// </summary>
public class ParticleAutoDestroy : MonoBehaviour
{
    ParticleSystem particleSystem;

    // Start is called before the first frame update
    void Start()
    {
        particleSystem = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // If the system is not playing on the first Update, the object is destroyed at once.
        if (!particleSystem.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
