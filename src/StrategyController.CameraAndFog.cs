/*
 * Holds camera limits, menu slide offsets, a fog map and a zoom coroutine for the strategy map.
 * The fog methods have empty bodies. ICameraGoToWar turns off player camera control and eases the
 * orthographic size toward 0.3 over 300 steps.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public partial class StrategyController : StateMachine
{
    private int cameraBorder = 5;

    private float cameraMoveSpeed = 10;

    /// <summary>
    /// The camera is bounded to a 50 by 25 area centred on the origin.
    /// </summary>
    private float cameraPosMinX = -25f;
    private float cameraPosMaxX = 25f;
    private float cameraPosMinY = -12.5f;
    private float cameraPosMaxY = 12.5f;

    private int xMax = 120;

    private int yMax = 60;

    /// <summary>
    /// Each pair gives a centre position and a position shifted 480 or 960 units along one axis,
    /// for sliding menus between the two.
    /// </summary>
    public Vector3 middleMenuTransformCenter = new Vector3(0, 0, 0);
    public Vector3 middleMenuTransformRight = new Vector3(480, 0, 0);

    public Vector3 bigMenuTransformCenter = new Vector3(0, 0, 0);
    public Vector3 bigMenuTransformRight = new Vector3(960, 0, 0);

    public Vector3 upMenuTransformCenter = new Vector3(0, 0, 0);
    public Vector3 upMenuTransformUp = new Vector3(0, 480, 0);

    public Vector3 downMenuTransformCenter = new Vector3(0, 0, 0);
    public Vector3 downMenuTransformDown = new Vector3(0, -480, 0);

    public Vector3 topRightMenuTransformRight = new Vector3(480, -270, 0);
    public Vector3 topRightMenuTransformCenter = new Vector3(-480, -270, 0);

    private Dictionary<Point, SpriteRenderer> fogs = new Dictionary<Point, SpriteRenderer>();

    #region 迷雾
    public void CreateFog()
    {
    }
    public void ShowFog()
    {
    }
    #endregion

    /// <summary>
    /// Leaves isCamControll false when done. Progress t = i × 0.0033 ends at 299 × 0.0033 ≈ 0.987,
    /// so the size stops just short of 0.3. Each wait lasts at least one frame, so the zoom takes
    /// at least 300 frames.
    /// </summary>
    public IEnumerator ICameraGoToWar()
    {
        isCamControll = false;
        var start = Camera.main.orthographicSize;
        for (int i = 0; i < 300; i++)
        {
            Camera.main.orthographicSize = EasingEquations.EaseOutQuart(start, 0.3f, i * 0.0033f);
            yield return new WaitForSeconds(0.004f);
        }
    }
}
