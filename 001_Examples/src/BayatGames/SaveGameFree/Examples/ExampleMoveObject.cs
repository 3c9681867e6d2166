/*
 * Each frame adds the raw Horizontal and Vertical input axis values straight onto this object's x
 * and y position and leaves z unchanged.
 */
using UnityEngine;

namespace BayatGames.SaveGameFree.Examples
{
    public class ExampleMoveObject : MonoBehaviour
    {

        private void Update()
        {
            Vector3 position = transform.position;
            position.x += Input.GetAxis("Horizontal");
            position.y += Input.GetAxis("Vertical");
            transform.position = position;
        }

    }

}
