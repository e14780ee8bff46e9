/*
 * Splits a path of points into gray dashed line segments, each drawn by a pooled LineRenderer.
 * Build walks the points, alternating a dash of about dashLineDistance with a gap that stays under
 * dashSpaceDistance. It stops at the level's finish Z. The state kept between calls lets a later
 * Build on a longer path draw only the new part. Clear resets that state and empties the Line
 * pool, so the next Build starts from the first point.
 */
using Telretor.Application;
using Telretor.Application.Managers;
using System.Collections.Generic;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public static class LinesManager
    {
        public static float dashSpaceDistance = 0.4f;
        public static float dashLineDistance = 1.3f;

        static GameObject lineRendererPrefab;

        static LineRenderer previousDashLine;
        /// <summary>
        /// The Z of the point where the last gap ended. A later Build resumes at the first point
        /// beyond it.
        /// </summary>
        static float previousSpaceEndZ;

        public static void Initialize(GameObject lineRendererPrefab)
        {
            LinesManager.lineRendererPrefab = lineRendererPrefab;

            EventsManager.PlayerStartedPerfectMode += OnPlayerStartedPerfectMode;
            EventsManager.PlayerBrokePerfectMode += OnPlayerBrokePerfectMode;
        }

        static void OnPlayerStartedPerfectMode()
        {
        }

        static void OnPlayerBrokePerfectMode()
        {
            
        }

        public static void SetDefaultColors()
        {
            foreach (Line l in PoolsManager.GetPoolElements<Line>())
            {
                // Resets every pooled line, including any a marker had claimed, back to unused and
                // gray.
                l.isUsedByMarker = false;
                l.lineRenderer.endColor = l.lineRenderer.startColor = Color.gray;
            }
        }

        public static void Clear()
        {
            previousDashLine = null;
            PoolsManager.GetPool<Line>().Clear();
        }

        static void BuildLineRenderer(List<Vector3> points)
        {
            int pointIndexStart = 0;
            // Resumes after the gap that followed the last drawn dash, so earlier path segments are
            // not drawn twice and that gap is kept.
            if (previousDashLine != null)
            {
                for (int i = 0; i < points.Count; i++)
                {
                    if (points[i].z > previousSpaceEndZ)
                    {
                        pointIndexStart = i;
                        break;
                    }
                }
            }

            bool last = false;

            int dashEnd = 0;
            int spaceEnd = 0;
            for (int i = pointIndexStart; i < points.Count; i++)
            {
                dashEnd = i;
                List<Vector3> dashLinePoints = new List<Vector3>();

                float coveredDashLineDistance = 0;
                float coveredDashSpaceDistance = 0;

                // Dashes are not drawn past the level's finish Z, as given by
                // LevelsManager.GetFinishZPoint.
                if (points[i].z > LevelsManager.GetFinishZPoint())
                {
                    break;
                }

                if (i >= points.Count)
                    break;

                // Adds points until their summed segment lengths reach dashLineDistance. The point
                // where the sum crosses the limit is not added. Example with points 0.5 apart:
                // points i, i+1 and i+2 are added (0.5, 1.0, 1.5), and dashEnd ends at i+3. If the
                // path runs out first, last is set and this partial dash is never drawn.
                while (coveredDashLineDistance < dashLineDistance)
                {
                    if (dashEnd + 1 >= points.Count)
                    {
                        last = true;
                        break;
                    }
                    coveredDashLineDistance += (points[dashEnd] - points[dashEnd + 1]).magnitude;
                    dashLinePoints.Add(points[dashEnd]);
                    dashEnd++;
                }

                if (last)
                {
                    break;
                }
                
                BuildLineRendererLine(dashLinePoints);

                
                spaceEnd = dashEnd;
                // The gap only advances while its length stays within dashSpaceDistance - 0.1 (0.3
                // by default). With 0.5 spacing, the first step (0.5 > 0.3) breaks at once and
                // spaceEnd stays equal to dashEnd.
                while (coveredDashSpaceDistance < dashSpaceDistance)
                {
                    if (spaceEnd + 1 >= points.Count)
                    {
                        last = true;
                        break;
                    }

                    float newD = (points[spaceEnd] - points[spaceEnd + 1]).magnitude;
                    if (newD + coveredDashSpaceDistance > dashSpaceDistance - 0.1f)
                        break;

                    coveredDashSpaceDistance += newD;
                    spaceEnd++;
                }

                // The for loop's i++ makes the next dash start at spaceEnd + 1. In the 0.5
                // example, the last drawn point is i+2 and the next dash starts at i+4, which
                // leaves a visible gap of 1.0.
                i = spaceEnd;
                previousSpaceEndZ = points[spaceEnd].z;

                if (last)
                {
                    break;
                }
            }
        }

        public static void Build(List<Vector3> points)
        {
            BuildLineRenderer(points);
        }

        static Line BuildLineRendererLine(List<Vector3> points)
        {
            Line line = Managers.PoolsManager.CreateElement<Line>();
            LineRenderer newLine = line.lineRenderer;

            // The count is cleared before being set to the new count, so no positions left from an
            // earlier use of the pooled renderer stay in effect.
            newLine.positionCount = 0;
            newLine.numCapVertices = 4;

            newLine.startColor = newLine.endColor = Color.gray;
            newLine.positionCount = points.Count;

            newLine.SetPositions(points.ToArray());
            // TransformZ alignment makes the line face along the transform's Z axis. The 90° X
            // rotation below sets that axis.
            newLine.alignment = LineAlignment.TransformZ;

            newLine.transform.eulerAngles = new Vector3(90, 0, 0);
            // Remembered so the next Build call resumes after this dash's gap.
            previousDashLine = newLine;
            // Stores the Z of the dash's final point on the pooled Line.
            line.lastPointPositionZ = newLine.GetPosition(newLine.positionCount - 1).z;

            return newLine.GetComponent<Line>();
        }
    }
}
