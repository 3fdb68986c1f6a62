/*
 * Drives this object's CharacterController across the horizontal plane toward target while the
 * Player component's currentSpinSpeed is above 0.1, scaling speed with spin speed; when spin
 * stops, target is snapped over this object so no offset builds up. Start needs Player and
 * CharacterController on the same object.
 */
using UnityEngine;
using DG.Tweening;

public class Follower : MonoBehaviour {

    public Transform target;
    Vector3 targetLastPos;
    Tweener tween;

    Vector3 mousePos;
    private CharacterController controller;
    private Player moveControl;
    private Vector3 moveDirection = Vector3.zero;
    private Vector3 currentDirect;//当前方向
    private float curentSpeedRate = 0;
    private float speed = 10.0f;
    private float speedRate = 1.0f;
    private float spinSpeed = 200.0f;
    void Start () {
        moveControl = GetComponent<Player>();
        controller = GetComponent<CharacterController>();
	    target.transform.position = new Vector3(transform.position.x, target.transform.position.y, transform.position.z);
    }

    void LateUpdate () {
        if (moveControl.currentSpinSpeed > 0.1f)
        {
            Vector3 simpleDirect = this.transform.TransformDirection (target.transform.position - this.transform.position);

            Vector3 direct = new Vector3(simpleDirect.x,0,simpleDirect.z);         //在水平面上移动
            if (moveControl.currentSpinSpeed < spinSpeed)
            {
                // Below spinSpeed the rate is proportional: spin 100 gives 100 / 200 = 0.5, so
                // SimpleMove gets the offset times 10 times 0.5.
                curentSpeedRate = moveControl.currentSpinSpeed / spinSpeed;
            }
            else
            {
                curentSpeedRate = speedRate;
            }
            controller.SimpleMove(direct * speed * curentSpeedRate);
        }else
        {
            target.transform.position = new Vector3(transform.position.x, target.transform.position.y, transform.position.z);
        }

    }
}
