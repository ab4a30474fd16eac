/*
 * Moves a lightning effect toward a target item and destroys it. This happens on arrival, when the
 * target is gone, on touching the target's signal point, or after six seconds. Each frame it steps
 * toward the target's Point child if there is one, or else the target itself, at mSpeed units per
 * second, and turns its up axis toward it.
 */
using FenteDor.Unit;
using FenteDor.Unit.Props;
using UnityEngine;

public class PropsFlashMove : MonoBehaviour
{

    Transform targetPos;
    [SerializeField]
    [Tooltip("闪电移动的速度")]
    float mSpeed = 20;
    public Transform TargetPos
    {
        get
        {
            return targetPos;
        }
        set
        {
            targetPos = value;
        }
    }

    void Start()
    {
        transform.GetComponent<SpriteRenderer>().sortingOrder = 5000;
        //防止目标物体找不到导致闪电没法销毁的问题
        if (gameObject != null)
        {
            // The six-second timed destroy ends the lightning even if it never reaches the target.
            Destroy(gameObject, 6);
        }
    }


    void Update()
    {
        if (TargetPos != null)
        {
            Move();
        }
        else
        {
            Destroy(gameObject);
        }
    }


    public void Move()
    {
        if (TargetPos == null)
        {
            //可能当前的Props已经被爆掉了
            Destroy(gameObject);
            return;
        }
        Vector3 sourcePos = TargetPos.position;
        // Aims at a child named Point when the target has one, otherwise at the target's own
        // position.
        if (TargetPos.Find("Point") == null)
        {
            sourcePos = TargetPos.position;
        }
        else
        {
            sourcePos = TargetPos.Find("Point").transform.position;
        }
        transform.position = Vector3.MoveTowards(transform.position, sourcePos, Time.deltaTime * mSpeed);
        Vector3 basePos = transform.position;
        Vector3 normalVec = (sourcePos - basePos).normalized;
        transform.up = normalVec;
        // The 0.3 arrival distance is measured to the target's own position, while movement aims
        // at Point.
        float dis = Vector3.Distance(basePos, TargetPos.transform.position);
        if (dis < 0.3f)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Boom"))
        {
            PropsBase props = collision.transform.GetComponentInParent<PropsBase>();
            // Only a SignalPoint collider on the Boom layer that belongs to its own target ends
            // the lightning; other bombs it passes leave it untouched.
            if (collision.gameObject.tag == "SignalPoint" && TargetPos == props.transform)
            {
                Destroy(gameObject);
            }
        }
    }


}
