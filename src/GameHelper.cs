/*
 * Shared game utilities. It keeps a single transparent blocker under the Canvas, gives the angle
 * between two points around a center (signed or unsigned), hit-tests a screen point against a 2D
 * collider or UI image, swaps a Spine slot's attachment so it draws a whole texture, and draws
 * distinct random integers. addInterceptLayer and removeInterceptLayer share the interceptLayer
 * field, so an instance holds at most one blocker. getRealAngle takes its sign from
 * judgeClockWise, and CreateAttachmentByTexture builds its region with CreateRegion.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Spine;
using System.Collections.Generic;

internal class GameHelper : SingleTon<GameHelper>
{
    private GameObject interceptLayer;

    public GameHelper()
    {
        interceptLayer = null;
    }

    /// <summary>
    /// add InterceptLayer to Grame,if Scene has InterceptLayer canvans;
    /// </summary>
    public void addInterceptLayer()
    {
        // Does nothing when no object named Canvas exists or a blocker is already held, so
        // repeated calls add nothing.
        GameObject canvas = GameObject.Find("Canvas");

        if (canvas && this.interceptLayer == null)
        {
            this.interceptLayer = new GameObject();
            this.interceptLayer.name = "InterceptLayer";
            var image = interceptLayer.AddComponent<Image>();
            var collider = interceptLayer.AddComponent<BoxCollider2D>();
            // Collider and image both span 768 by 1136 units, and the image has alpha 0, so the
            // area is covered without showing anything.
            collider.size = new Vector2(768, 1136);
            image.color = new Color(0, 0, 0, 0);
            image.rectTransform.sizeDelta = new Vector2(768, 1136);
            interceptLayer.transform.SetParent(canvas.transform);
            interceptLayer.transform.localScale = Vector3.one;
            interceptLayer.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// remove interceptLayer from Grame
    /// </summary>
    public void removeInterceptLayer()
    {
        if (this.interceptLayer != null)
        {
            // Clearing the field lets a later addInterceptLayer build a new blocker.
            GameObject.Destroy(this.interceptLayer);
            this.interceptLayer = null;
        }
    }


    /// <summary>
    /// judge the angle is clockwise or anticlockwise
    /// </summary>
    public bool judgeClockWise(Vector2 begin, Vector2 end, Vector2 center)
    {
        // Each point's direction from center becomes an angle from +x. Acos of its dot with
        // Vector2.right gives 0 to 180 degrees, positive when the point is below center and
        // negative otherwise. With center at the origin, begin (1,0) gives 0 and end (0,-1) gives
        // +90, so the result is true; equal angles also return true.
        Vector2 a = (begin - center).normalized;
        Vector2 b = (end - center).normalized;
        float dot1 = Vector2.Dot(Vector2.right, a);
        float dot2 = Vector2.Dot(Vector2.right, b);
        float angle1 = begin.y < center.y ? Mathf.Acos(dot1) * Mathf.Rad2Deg : -Mathf.Acos(dot1) * Mathf.Rad2Deg;
        float angle2 = end.y < center.y ? Mathf.Acos(dot2) * Mathf.Rad2Deg : -Mathf.Acos(dot2) * Mathf.Rad2Deg;

        if (angle2 == angle1)
        {
            return true;
        }
        return angle2 > angle1 ? true : false;

    }

    /// <summary>
    /// judge the angle and balance the angle if not coincidence
    /// </summary>
    public float getRealAngle(Vector2 begin, Vector2 end, Vector2 center, Angles angles = Angles.Angle360)
    {
        // Vector2.Angle is unsigned (0 to 180); begin and end are taken relative to center.
        float angle = Vector2.Angle(begin - center, end - center);
        // Angle360 negates the angle when judgeClockWise is true, so begin (1,0) and end (0,-1)
        // about the origin give -90. Angle180 returns it as is.
        if (angles == Angles.Angle360)
        {
            if (judgeClockWise(begin, end, center))
            {
                angle = -angle;
            }
        }
        return angle;
    }

    /// <summary>
    /// when point in the GameObject
    /// </summary>
    /// <returns><c>true</c>, if point in rect was ised, <c>false</c> otherwise.</returns>
    /// <param name="point">Point.</param>
    /// <param name="go">Go.</param>
    public bool isPointInRect(Vector2 point, UnityEngine.Object go, bool isCollider = true)
    {
        if (!go)
        {
            return false;
        }
        Vector3 size = Vector3.zero;
        Vector3 pointXY = Vector3.zero;
        float ratio = 1;
        // go must be a Collider2D when isCollider is true and an Image otherwise, since the casts
        // below are used unchecked.
        if (isCollider)
        {
            Collider2D collider = go as Collider2D;
            // Collider path: the world bounds times 100 give the size, and ratio divides by the x
            // scale, times a further 0.01 when no Native2DLayerScaler is above it. With a scaler,
            // lossyScale.x 1 and bounds 2 by 1 give ratio 1 and a 200 by 100 pixel box.
            ratio = 1 / collider.transform.lossyScale.x;
            if (collider.GetComponentInParent<Native2DLayerScaler>() == null)
            {
                ratio *= 0.01f;
            }
            size = collider.bounds.size * 100;
            pointXY = Camera.main.WorldToScreenPoint(collider.transform.position);
        }
        else
        {
            Image image = go as Image;
            // Image path: the size is sizeDelta and the ratio is 100 times the x scale. sizeDelta
            // 100 by 50 with lossyScale.x 0.01 gives a 100 by 50 pixel box. Only the x scale is
            // used, for both axes.
            ratio = 100 * image.transform.lossyScale.x;
            size = image.rectTransform.sizeDelta;
            pointXY = Camera.main.WorldToScreenPoint(image.transform.position);
        }
        // The box is centered on the object's screen position; the tests are strict, so a point on
        // an edge is outside.
        float left = pointXY.x - size.x * 0.5f * ratio;
        float right = pointXY.x + size.x * 0.5f * ratio;
        float up = pointXY.y - size.y * 0.5f * ratio;
        float down = pointXY.y + size.y * 0.5f * ratio;
        if (point.x < right && point.x > left && point.y < down && point.y > up)
        {
            return true;
        }
        return false;
    }




    /// <summary>
    /// replace spine slot´s attaachment in script
    /// </summary>
    /// <returns>The attachment by texture.</returns>
    /// <param name="slot">Slot.</param>
    /// <param name="texture">Texture.</param>
    public Material CreateAttachmentByTexture(Slot slot, Texture2D texture)
    {
        // Returns null, leaving the slot alone, when slot or texture is null or the attachment is
        // neither a MeshAttachment nor a RegionAttachment.
        if (slot == null)
        {
            return null;
        }
        if (texture == null)
        {
            return null;
        }
        Material mat = null;

        if (slot.Attachment is MeshAttachment)
        {
            MeshAttachment attachment = slot.Attachment as MeshAttachment;
            if (attachment == null)
            {
                return null;
            }
            // The new mesh keeps the old name, bones, triangles, vertices and region UVs, but
            // points at a fresh region covering the whole texture.
            MeshAttachment meshattachment = new MeshAttachment(attachment.Name);
            meshattachment.RendererObject = this.CreateRegion(texture);
            meshattachment.Path = attachment.Path;
            meshattachment.Bones = attachment.Bones;
            meshattachment.Edges = attachment.Edges;
            meshattachment.Triangles = attachment.triangles;
            meshattachment.Vertices = attachment.Vertices;
            meshattachment.WorldVerticesLength = attachment.WorldVerticesLength;
            meshattachment.HullLength = attachment.HullLength;
            meshattachment.RegionRotate = false;
            // The region spans the full texture with V flipped. UpdateUVs then maps RegionUVs into
            // that span, so it must come after these assignments.
            meshattachment.RegionU = 0;
            meshattachment.RegionV = 1;
            meshattachment.RegionU2 = 1;
            meshattachment.RegionV2 = 0;
            meshattachment.RegionUVs = attachment.RegionUVs;
            meshattachment.UpdateUVs();
            // The Sprites/Default material carrying the texture is placed on the region's page.
            // The AtlasRegion cast works because CreateRegion set RendererObject above.
            mat = new Material(Shader.Find("Sprites/Default"));
            mat.mainTexture = texture;
            (meshattachment.RendererObject as AtlasRegion).page.rendererObject = mat;
            slot.Attachment = meshattachment;
        }
        else if (slot.Attachment is RegionAttachment)
        {

            RegionAttachment attachment = slot.Attachment as RegionAttachment;
            if (attachment == null)
            {
                return null;
            }
            // Mirrors the mesh branch: size, offset, position, rotation and scale are copied, and
            // SetUVs(0, 1, 1, 0, false) gives the same flipped-V full-texture mapping.
            RegionAttachment regionattachment = new RegionAttachment(attachment.Name);

            regionattachment.RendererObject = this.CreateRegion(texture);
            regionattachment.Width = attachment.Width;
            regionattachment.Height = attachment.Height;
            regionattachment.offset = attachment.offset;
            regionattachment.Path = attachment.Path;
            regionattachment.X = attachment.X;
            regionattachment.y = attachment.Y;
            regionattachment.Rotation = attachment.Rotation;
            regionattachment.ScaleX = attachment.ScaleX;
            regionattachment.ScaleY = attachment.ScaleY;
            regionattachment.SetUVs(0, 1, 1, 0, false);
            mat = new Material(Shader.Find("Sprites/Default"));
            mat.mainTexture = texture;
            (regionattachment.RendererObject as AtlasRegion).page.rendererObject = mat;
            slot.Attachment = regionattachment;
        }
        return mat;
    }

    /// <summary>
    /// Builds an unrotated region sized to the texture, on its own page named after the texture and
    /// clamped on both axes. The page's renderer object is left for the caller to set.
    /// </summary>
    private AtlasRegion CreateRegion(Texture2D texture)
    {
        AtlasRegion region = new AtlasRegion();
        region.width = texture.width;
        region.height = texture.height;
        region.originalWidth = texture.width;
        region.originalHeight = texture.height;
        region.rotate = false;

        region.page = new AtlasPage();
        region.page.name = texture.name;
        region.page.width = texture.width;
        region.page.height = texture.height;
        region.page.uWrap = TextureWrap.ClampToEdge;
        region.page.vWrap = TextureWrap.ClampToEdge;
        return region;
    }




    /// <summary>
    /// Get a list of distinct random numbers in the given range
    /// </summary>
    public List<int> GetRandom(int lenth, int min, int max)
    {
        // Range(min, max) on ints excludes max, and repeats are skipped. The loop ends only at
        // lenth distinct values, so lenth must be at most max - min. For example, lenth 3, min 0,
        // max 5 gives three distinct values from 0 to 4 in draw order.
        List<int> lstRandom = new List<int>();
        while (lstRandom.Count != lenth)
        {
            int ranNum = UnityEngine.Random.Range(min, max);
            if (!lstRandom.Contains(ranNum))
            {
                lstRandom.Add(ranNum);
            }
        }
        return lstRandom;
    }

    /// <summary>
    /// angle enum
    /// </summary>
    public enum Angles
    {
        /// <summary>
        /// The angle180.
        /// </summary>
        Angle180,
        /// <summary>
        /// The angle360.
        /// </summary>
        Angle360
    }

    /// <summary>
    /// attribute direction enum
    /// </summary>
    public enum AttributeDirection
    {
        PointX,
        PointY
    }
}
