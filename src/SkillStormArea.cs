/*
 * Runs an area lightning storm that starts itself when the object starts. Start hands off to
 * StartStorm, which mirrors the storm for right-hand control, resets the shared strike counter,
 * loads the infinity-mode spawn table, anchors the storm over the effect area near the top of the
 * screen and schedules its end after lifeTime seconds. It then records the edge transforms, asks
 * for the spawners to begin after a short delay and shifts the whole storm sideways so neither
 * edge sits past the screen.
 */
using UnityEngine;
using Logic;

public class SkillStormArea : StormBase
{
    public float lifeTime = 4.5f;
    private Vector3 leftEdge;
    private Vector3 rightEdge;
    private Vector3 screenEdgeA;
    private Vector3 screenEdgeB;
    private ControlHandednessMode controlHand;
    /// <summary>
    /// Horizontal shift applied by ClampToScreen. It starts at zero and stays zero when both edges
    /// are already inside the screen.
    /// </summary>
    private float offsetX;

    public void ScheduleCannon()
    {
        Invoke("Cannon", 573f);
    }

    private void Start()
    {
        StartStorm(turnOffLeft: true);
    }

    public void SpawnDelay()
    {
        Invoke("SpawnRepeat_Skill_Area", 0.75f);
    }

    public void ScheduleRendererCheck()
    {
        Invoke(" don't have Renderer! ", 713f);
    }

    private void StartStorm(bool turnOffLeft)
    {
        controlHand = NewDataController.Instance.GetControlHand();
        ApplyHandRotation();
        spawnedCount = 0;
        SoundMgr.Instance.StormStart();
        StartParameters(infinity: true);
        PositionStorm(turnOffLeft);
        Invoke("˩˗ˌˆʽˑʺ", lifeTime);
        // The edges are read after PositionStorm has placed the storm, so ClampToScreen measures
        // the placed positions.
        leftEdge = StormLeft.position;
        rightEdge = StormRight.position;
        SpawnDelay();
        ClampToScreen();
    }

    private void ClampToScreen()
    {
        // With the left hand the screen's left maps to screenEdgeA. Otherwise the mapping is
        // swapped because the storm is turned 180 degrees.
        if (controlHand == ControlHandednessMode.LeftHand)
        {
            screenEdgeA = GlobalLogic.Instance.m_camera.ScreenToWorldPoint(Vector3.zero);
            screenEdgeB = GlobalLogic.Instance.m_camera.ScreenToWorldPoint(new Vector3(
                Screen.width,
                Screen.height,
                0f));

            // Example: with the screen's left at x = -8 and leftEdge.x = -10, offsetX = 2 and the
            // storm moves two units right. If both edges overflow, the right-edge check below runs
            // last and its value wins.
            if (leftEdge.x < screenEdgeA.x)
            {
                offsetX = screenEdgeA.x - leftEdge.x;
            }

            if (rightEdge.x > screenEdgeB.x)
            {
                offsetX = screenEdgeB.x - rightEdge.x;
            }
        }
        else
        {
            screenEdgeB = GlobalLogic.Instance.m_camera.ScreenToWorldPoint(Vector3.zero);
            screenEdgeA = GlobalLogic.Instance.m_camera.ScreenToWorldPoint(new Vector3(
                Screen.width,
                Screen.height,
                0f));

            if (rightEdge.x < screenEdgeB.x)
            {
                offsetX = screenEdgeB.x - rightEdge.x;
            }

            if (leftEdge.x > screenEdgeA.x)
            {
                offsetX = screenEdgeA.x - leftEdge.x;
            }
        }

        transform.position = new Vector3(
            transform.position.x + offsetX,
            transform.position.y,
            transform.position.z);
    }

    public void ScheduleCarrot()
    {
        Invoke("carrot", 1194f);
    }

    public void ScheduleAirPosition()
    {
        Invoke("AirPosition", 553f);
    }
}
