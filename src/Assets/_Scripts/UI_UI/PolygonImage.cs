/*
 * Image whose raycasts hit only inside the polygon of the attached PolygonCollider2D, whose points
 * are read as local coordinates of this rect. ContainsPoint converts the screen point with
 * Camera.main and runs an even-odd crossing test.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(PolygonCollider2D))]
public class PolygonImage : Image
{
    public PolygonCollider2D m_Poligon;

    public override bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return ContainsPoint(m_Poligon.points, sp);
    }

    bool ContainsPoint(Vector2[] polyPoints, Vector2 point)
    {
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, point, Camera.main, out point)) return false;
        bool inside = false;
        for (int i = 0, j = polyPoints.Length - 1; i < polyPoints.Length; j = i++)
        {
            Vector2 pi = polyPoints[i];
            Vector2 pj = polyPoints[j];
            // Toggles for each edge whose x-span holds the point and that passes below it; the
            // half-open span skips vertical edges, so there is no division by zero.
            if (((pi.x < point.x && point.x <= pj.x) || (pj.x < point.x && point.x <= pi.x)) &&
                (point.y > ((point.x - pi.x) / (pj.x - pi.x)) * (pj.y - pi.y) + pi.y))
                inside = !inside;
        }
        return inside;
    }
}
