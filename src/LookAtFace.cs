using UnityEngine;

public class LookAtFace : MonoBehaviour
{
    [SerializeField]
    private Transform Target;   //向きを合わせる先のTransform

    private float eulerAngleX;
    private float eulerAngleY;
    private float min = -30f;
    private float max = 30f;

    // Start is called before the first frame update
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {
        // Without a target the rotation stays as it is; otherwise the forward axis turns to the
        // target every frame.
        if (Target == null)
        { return; }

        // Targetの位置を取得
        Vector3 targetPos = Target.position;

        // Targetの方を向く
        transform.LookAt(targetPos);


    }
}
