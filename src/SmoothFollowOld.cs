/*
 * Moves a camera to orbit behind a target at a fixed horizontal distance, with mouse or
 * single-touch drags adjusting the yaw and height offsets. Start builds three screen rectangles
 * from an 800x480 reference layout, and Unity runs Start before the first Update. Update ignores
 * any press inside those rectangles and adds drag deltas to angle_offsetX and height_offsetY.
 * LateUpdate eases the camera's yaw and height toward the target's values plus those offsets, then
 * places the camera and aims it at the target. SetTarget swaps the target and resets both offsets.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollowOld : MonoBehaviour
{
    public Transform target;
    public float distance = 10f;
    public float height = 5f;
    public float heightDamping = 2f;
    public float rotationDamping = 3f;
    public GameObject tempObj;
    private float wantedRotationAngle;
    private float wantedHeight;
    private Quaternion currentRotation;
    private float currentRotationAngle;
    private float currentHeight;
    private float angle_offsetX;
    private float height_offsetY;
    private Vector3 touch1;
    private Vector3 touch2;
    public int platform;
    public Rect rect1;
    public Rect rect2;
    public Rect rect3;
    public virtual void Start()
    {
        // Non-mobile platforms are forced to 0, which Update reads as mouse input; any other value
        // selects the touch branch.
        platform = (int)Application.platform;
        if (!Application.isMobilePlatform)
            platform = 0;
        // The Rect constructor takes x, y, width, height, so on a 1600x960 screen rect1 becomes
        // (0, 400, 580, 560).
        rect1 = new Rect(getX(0), getY(200), getX(290), getY(280));
        rect2 = new Rect(getX(570), getY(340), getX(260), getY(140));
        rect3 = new Rect(getX(680), getY(200), getX(120), getY(160));
    }

    public virtual void SetTarget(Transform obj)
    {
        target = obj;
        angle_offsetX = 0;
        // The height offset starts at the current height, so the camera begins that far above the
        // target.
        height_offsetY = height;
    }

    public virtual void Update()
    {
        // Here height feeds only SetTarget's starting offset, so this per-frame growth matters
        // only on later SetTarget calls.
        height += 0.01f;
        int lastX;
        int lastY;
        int calcX;
        int calcY;
        if (platform == 0)
        {
            // The three nested ifs act as one AND, so input counts only outside all three
            // rectangles; y is flipped because the rectangles use a top-left origin.
            if (!rect1.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
            if (!rect2.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
            if (!rect3.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // Both fields hold the same point: touch1 supplies x and touch2 supplies y for
                    // the next delta.
                    touch1 = Input.mousePosition;
                    touch2 = Input.mousePosition;
                }

                if (Input.GetMouseButton(0))
                {
                    lastX = (int)(touch1.x);
                    calcX = (int)(Input.mousePosition.x);
                    lastY = (int)(touch2.y);
                    calcY = (int)(Input.mousePosition.y);
                    // Integer division truncates, so a 1-pixel move adds no yaw and a 5-pixel move
                    // adds 2 degrees; 20 pixels upward lowers the height offset by 1.
                    angle_offsetX += ((calcX - lastX) / 2);
                    height_offsetY -= ((calcY - lastY) / 20f);
                    // These negated comparisons clamp the offset to [0, 4.5], and a NaN offset
                    // also becomes 0.
                    if (!(height_offsetY >= 0))
                        height_offsetY = 0;

                    if (!(height_offsetY <= 4.5f))
                        height_offsetY = 4.5f;

                    rotationDamping = 6;
                    heightDamping = 6;
                    // Moving the anchor each frame makes every delta incremental rather than
                    // measured from the press point.
                    touch1 = Input.mousePosition;
                    touch2 = Input.mousePosition;
                }

                if (Input.GetMouseButtonUp(0))
                {
                    rotationDamping = 6;
                    height = 6;
                }
            }
        }
        else
        {
            // The loop runs only while exactly one touch exists, so multi-touch is ignored and at
            // most one pass happens.
            for (var i = 0; (i < Input.touchCount) && (Input.touchCount == 1); i++)
            {
                Touch currentTouch = Input.GetTouch(i);
                if (!rect1.Contains(new Vector2(currentTouch.position.x, Screen.height - currentTouch.position.y)))
                if (!rect2.Contains(new Vector2(currentTouch.position.x, Screen.height - currentTouch.position.y)))
                if (!rect3.Contains(new Vector2(currentTouch.position.x, Screen.height - currentTouch.position.y)))
                {
                    if (currentTouch.phase == TouchPhase.Began)
                    {
                        touch1 = currentTouch.position;
                        touch2 = currentTouch.position;
                    }

                    if (currentTouch.phase == TouchPhase.Moved)
                    {
                        lastX = (int)(touch1.x);
                        calcX = (int)(currentTouch.position.x);
                        lastY = (int)(touch2.y);
                        calcY = (int)(currentTouch.position.y);
                        angle_offsetX += ((calcX - lastX) / 2);
                        height_offsetY -= ((calcY - lastY) / 20f);
                        if (!(height_offsetY >= 0))
                            height_offsetY = 0;

                        if (!(height_offsetY <= 4.5f))
                            height_offsetY = 4.5f;

                        touch1 = currentTouch.position;
                        touch2 = currentTouch.position;
                        rotationDamping = 6;
                        heightDamping = 6;
                    }

                    if (currentTouch.phase == TouchPhase.Ended)
                    {
                        rotationDamping = 6;
                        height = 6;
                    }
                }
            }
        }
    }

    public virtual void LateUpdate()
    {
        if (!target)
            return;

        // The wanted pose combines the target's yaw and height with the drag offsets.
        wantedRotationAngle = target.eulerAngles.y + angle_offsetX;
        wantedHeight = target.position.y + height_offsetY;
        currentRotationAngle = transform.eulerAngles.y;
        currentHeight = transform.position.y;
        // The factor is damping times deltaTime: at 6 and 60 fps that is 0.1, closing 10% of the
        // gap each frame; LerpAngle takes the shorter way around 360.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
        currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
        // The target is replaced every frame by the object tagged "Truck"; the wanted angle and
        // height above still came from the previous target.
        // With no such object, the target stays.
        tempObj = GameObject.FindGameObjectWithTag("Truck");
        if (tempObj)
            target = tempObj.transform;
        // The camera steps back from the target along the smoothed yaw, then its y is overwritten,
        // so distance is horizontal only; at yaw 0 and distance 10 it sits 10 units behind on z.
        transform.position = target.position;
        transform.position -= currentRotation * Vector3.forward * distance;
        Vector3 temp1 = transform.position;
        temp1.y = currentHeight;
        transform.position = temp1;
        transform.LookAt(target);
    }

    public virtual void OnGUI()
    {
    }

    public virtual float getX(float valX)
    {
        // The *100/100 cancels, so this is valX/800 of the screen width; 400 on a 1280-wide screen
        // gives 640.
        return valX / 800 * 100 / 100 * Screen.width;
    }

    public virtual float getY(float valY)
    {
        // This is valY/480 of the screen height, so 240 always maps to half the height.
        return valY / 480 * 100 / 100 * Screen.height;
    }

    public virtual void Main()
    {
    }
}
