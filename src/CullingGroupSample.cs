/*
 * Gives each target a bounding sphere of radius 1.5 in a CullingGroup on the main camera, moves
 * the spheres each frame, and sets targets active or inactive on state changes.
 */
using UnityEngine;

public class CullingGroupSample : MonoBehaviour
{
    private CullingGroup group;
    private BoundingSphere[] bounds;
    [SerializeField]
    private Transform[] targets;

    private void Start ()
    {
        group = new CullingGroup();
        group.targetCamera = Camera.main;
        group.SetDistanceReferencePoint(Camera.main.transform);

        group.SetBoundingDistances(new float[] {1, 5, 10, 30, 100});

        bounds = new BoundingSphere[targets.Length];
        for (int i = 0; i < bounds.Length; ++i)
            bounds[i].radius = 1.5f;
        // The group reads this array by reference, so the position writes in Update take effect
        // without another call.
        group.SetBoundingSpheres(bounds);
        group.SetBoundingSphereCount(targets.Length);

        group.onStateChanged = OnChange;
    }

    private void Update(){
        for (int i = 0; i < bounds.Length; ++i)
            bounds[i].position = targets[i].position;
    }

    private void OnDestroy()
    {
        group.onStateChanged -= OnChange;
        group.Dispose();
        group = null;
    }

    private void OnChange (CullingGroupEvent ev)
    {
		targets[ev.index].gameObject.SetActive(ev.isVisible);
        // currentDistance is a band index into {1, 5, 10, 30, 100}. A value above 2 means farther
        // than 10 units, and the target is then deactivated even when visible.
        if(ev.currentDistance > 2){
            targets[ev.index].gameObject.SetActive(false);
        }
    }
}
