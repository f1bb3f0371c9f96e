/*
 * On each collision, gives the other collider this collider's physic material, so touching objects
 * take on its friction settings.
 */
using UnityEngine;

//物を移動できるようにする
public class ColliderToFrictionLess : MonoBehaviour
{
    private PhysicMaterial pmate;
    private void Awake()
    {
        pmate = this.GetComponent<Collider>().material;
    }

    private void OnCollisionEnter(Collision collision)
    {
        collision.collider.material = pmate;
    }

    void OnCollisionExit(Collision collision){
    }
}
