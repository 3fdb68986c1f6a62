/*
 * Turns the object as the mouse is dragged around its on-screen position, and walks it toward a
 * clicked point. Each frame SetCenterPos puts the object's screen position in top-down
 * coordinates. UpdateSwip then measures how far the held pointer turned around it inside radius
 * and adds that to spinSpeed. StartSpin rotates by the drag while the button is held, or by a
 * decaying spinSpeed after release. A release outside the area can set a new walk target, and
 * MoveTest moves toward it unless an Enemy-tagged collider is within damageRadius.
 */
using UnityEngine;

public class Spin : MonoBehaviour
{

    public Vector3 startPos;
    public Vector3 prevPos;
    public Vector3 endPos;
    public Vector3 centerPos = Vector3.zero;
    public GameObject toRotate;//玩家自身
    private float moveSpeed;//移动速度
    private float currentMoveSpeed;//当前移动速度
    public float spinSpeed;//旋转速度
    private float prevTime;
    private float newSpinSpeed;
    /// <summary>
    /// Subtracted from spinSpeed once per frame after a release, so the decay depends on frame
    /// rate.
    /// </summary>
    public float speedDecRate = 1f;
    /// <summary>
    /// In screen pixels, compared with the pointer's distance from centerPos.
    /// </summary>
    public float radius;//区域
    private bool swipEnd;
    private bool outArea;
    public int direction = 1;//旋转方向
    /// <summary>
    /// Below zero until the first press; StartSwip then sets it to 1, and nothing in this class
    /// sets it back.
    /// </summary>
    private int fingerID = -1;
    private float angleVel;
    private bool canMove = false;//是否可以移动

    public float maxSpeed = 1000f;//最大速度
    public float minSpeed = 100f;//最小速度

    private Vector3 mousePos = new Vector3();
    public bool canGo = true;

    private float damageRadius = 1.5f;

    void Start()
    {
        currentMoveSpeed = moveSpeed;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
            canGo = true;
        }
        if (Input.GetKeyUp(KeyCode.W))
        {
            canGo = false;
        }
        SetCenterPos();
        UpdateSwip();

    }

    /// <summary>
    /// 放开之后一直旋转,玩家每次放开的时候，如果手指指出区域范围就代表放大
    /// 如果玩家在区域内移动,那么速度就在变化
    /// </summary>
    private void UpdateSwip()
    {
        Vector3 pos = Input.mousePosition;
        float dt = Time.deltaTime;

        pos.y = Screen.height - pos.y;

        if (fingerID < 0)
        {
            if (Input.GetMouseButton(0))
            {
                StartSwip(1, pos);
            }
        }
        else if (InArea())
        {
            if (!Input.GetMouseButton(0))
            {
                swipEnd = true;
                prevPos = pos;
                prevTime = Time.time;
            }
            else
            {
                swipEnd = false;
                Vector2 a = prevPos - centerPos;
                Vector2 b = pos - centerPos;

                // Vector2.Angle is unsigned, 0 to 180 degrees; the sign of the turn comes from
                // Judge, and a zero cross product keeps the old direction.
                angleVel = Vector2.Angle(a, b);

                if (Judge(prevPos, pos, centerPos) < 0)
                    direction = -1;
                else if (Judge(prevPos, pos, centerPos) > 0)
                    direction = 1;
                // Divides by the time since the last in-area release, not since the last frame: 30
                // degrees with prevTime 0.5 s back adds 60 to spinSpeed, and each held frame adds
                // again until maxSpeed caps it.
                newSpinSpeed = angleVel / (Time.time - prevTime);

                spinSpeed += newSpinSpeed;

                if (spinSpeed > maxSpeed)
                {
                    spinSpeed = maxSpeed;
                }
                prevPos = pos;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // A release outside the area ends the drag too and sets walking speed to 1 unit per
            // second. The target changes only if the ray hits an object named "Cube" within 100
            // units.
            swipEnd = true;
            moveSpeed = 1;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100))
            {
                if (hit.collider.gameObject.name == "Cube")
                {
                    mousePos = hit.point;
                }
            }
        }
        StartSpin();

    }
    /// <summary>
    /// 启动旋转
    /// </summary>
    private void StartSpin()
    {
        if (swipEnd)
        {
            if (spinSpeed > 0)
            {
                spinSpeed = spinSpeed - speedDecRate * 1f;
                transform.Rotate(Vector3.up * Time.deltaTime * (direction * spinSpeed));
            }
        }
        else
        {
            // While held, the object turns by the whole frame's drag angle, not scaled by
            // deltaTime, so it follows the pointer directly.
            transform.Rotate(Vector3.up * angleVel * direction);

        }
        // Once any press happens, canMove stays true and MoveTest runs on each later frame.
        if (Input.GetMouseButton(0))
            canMove = true;
        if (canMove)
            MoveTest();

    }

    private void MoveTest()
    {
        Vector3 tempPos;
        Vector3 selfPos = Camera.main.WorldToScreenPoint(transform.position);
        // Only x and z of the hit point are used and y stays at the object's own height, so the
        // walk is flat. moveSpeed starts at 0, so nothing moves until a release outside the area
        // sets it to 1.
        tempPos.x = mousePos.x;
        tempPos.z = mousePos.z;
        tempPos.y = transform.position.y;
        if (!EnemeOnTheRoad())
        {
            if (transform.position != tempPos)
            {
                transform.position = Vector3.MoveTowards(transform.position, tempPos, Time.deltaTime * moveSpeed);
            }
            else
            {
                currentMoveSpeed = 0f;
            }
        }
        else
        {
            currentMoveSpeed = 0f;
        }
    }

    /// <summary>
    /// 检测当前是否有敌人
    /// </summary>
    private bool EnemeOnTheRoad()
    {
        Vector3 center = transform.position;
        // The sphere also finds the object's own colliders; only the Enemy tag stops the walk.
        Collider[] coll = Physics.OverlapSphere(center, damageRadius);
        foreach (var item in coll)
        {
            if (item.gameObject.tag == "Enemy")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 测试
    /// </summary>
    private void RotateTest()
    {
        // Detaches toRotate and aims it at a hit on Cube, then slerps this object's rotation
        // toward it with moveSpeed as the fraction, and puts toRotate back at the centre once the
        // rotations match.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 100))
        {
            if (hit.collider.gameObject.name == "Cube")
            {
                toRotate.transform.parent = null;
                toRotate.transform.LookAt(hit.point);
            }
        }
        if (transform.rotation == toRotate.transform.rotation)
        {
            toRotate.transform.parent = transform;
            toRotate.transform.localPosition = Vector3.zero;
        }
        else
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, toRotate.transform.rotation, moveSpeed);
        }
    }


    /// <summary>
    /// 判断手指是否在区域内
    /// </summary>
    /// <returns></returns>
    private bool InArea()
    {
        // The pointer's y is flipped the same way as centerPos, so the distance is measured in
        // top-down pixels.
        Vector2 a = new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0);
        Vector2 b = new Vector3(centerPos.x, centerPos.y, 0);

        if (Vector2.Distance(a, b) < radius)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 开始滑动
    /// </summary>
    /// <param name="_fingerID"></param>
    /// <param name="_pos"></param>
    private void StartSwip(int _fingerID, Vector2 _pos)
    {
        fingerID = _fingerID;
        startPos = _pos;
        prevPos = startPos;
    }

    /// <summary>
    /// 设置屏幕上的坐标
    /// </summary>
    private void SetCenterPos()
    {
        centerPos = Camera.main.WorldToScreenPoint(transform.position);
        // Turned top-down like the finger in UpdateSwip, so the drag is measured round the top itself.
        centerPos.y = Screen.height - centerPos.y;
    }

    /// <summary>
    /// 转动方向
    /// </summary>
    /// <param name="_start"></param>
    /// <param name="_end"></param>
    /// <param name="_center"></param>
    /// <returns></returns>
    private float Judge(Vector2 _start, Vector2 _end, Vector2 _center)
    {
        float _value;
        Vector2 DA = new Vector3(_start.x, _start.y, 0);
        Vector2 DC = new Vector3(_center.x, _center.y, 0);
        Vector2 DB = new Vector3(_end.x, _end.y, 0);

        // Vector2 converts to Vector3 with z 0, so only the z of the cross product is nonzero; its
        // sign says which way the pointer turned around the centre.
        _value = Vector3.Cross(DA - DC, DB - DC).z;

        return _value;
    }
}
