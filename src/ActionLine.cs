/*
 * Draws a trail behind a moving Transform using the attached LineRenderer. SetLineDrawTarget
 * styles the renderer and restarts setDrowLine, which adds a vertex each time the target moves far
 * enough. Every vertex after the first also starts a setReduceLine that drops the oldest point 0.9
 * seconds later. Both coroutines share linePointList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ActionLine : MonoBehaviour
{
    private LineRenderer lineRenderer;
    private Vector3 prevPos;
    private Vector3 lastTouchPoint;
    private List<Vector3> linePointList = new List<Vector3>();

    private void Start()
    {
        prevPos = new Vector3(0, 0, 0);
        lineRenderer = GetComponent<LineRenderer>();
    }

    public void SetLineDrawTarget(Transform target)
    {
        linePointList.Clear();
        lineRenderer.SetColors(new Color(0.003921569f, 0f, 1f), new Color(0f, 0f, 0.64705884f));
        lineRenderer.SetWidth(0.3f, 0.3f);
        // Draws the trail at the current popup depth so that it layers with the popups.
        lineRenderer.sortingOrder = SingleInstance<PopupManager>.Instance.PopupNowDepth;

        // Stopping by name first keeps one sampling loop running; trims already started by
        // setReduceLine are not stopped here.
        StopCoroutine("setDrowLine");
        StartCoroutine("setDrowLine", target);
    }

    private IEnumerator setDrowLine(Transform target)
    {
        while (true)
        {
            lastTouchPoint = target.localPosition;
            // Points under 5 units apart are skipped, which limits the vertex count when the
            // target moves slowly.
            if (Vector3.Distance(prevPos, lastTouchPoint) > 5)
            {
                if (linePointList.Count > 0)
                {
                    StartCoroutine("setReduceLine");
                }

                lineRenderer.SetVertexCount(linePointList.Count + 1);
                lineRenderer.SetPosition(linePointList.Count, lastTouchPoint);
                linePointList.Add(lastTouchPoint);
                prevPos = lastTouchPoint;
            }
            yield return null;
        }
    }

    private IEnumerator setReduceLine()
    {
        float time = 0f;
        while (true)
        {
            time += RealTime.deltaTime;
            if (time >= 0.9f)
            {
                if (linePointList.Count > 0)
                {
                    linePointList.RemoveAt(0);
                    for (int i = 0; i < linePointList.Count; i++)
                    {
                        lineRenderer.SetVertexCount(i + 1);
                        lineRenderer.SetPosition(i, linePointList[i]);
                    }
                }
                break;
            }
            yield return null;
        }
    }
}
