/*
 * Draws a radar chart as a ring of segments around a center point, created as child objects of a
 * given transform. Each segment is either a filled triangle that shares the center or a line
 * renderer. init must run first, because setPoint, setColor and setLineWidth do nothing until it
 * has. Each setPoint call moves one outer point, and two neighbouring segments share that point,
 * so the outline closes only once every index has been set.
 */
using System;
using UnityEngine;

public class RadarChart : MonoBehaviour
{
    public enum ChartType
    {
        CHART_MESH = 0,
        CHART_LINE = 1,
    }

    /// <summary>
    /// Set only at the end of a successful init. It guards every setter and makes Start skip
    /// resetting the colour when init already ran.
    /// </summary>
    private bool _isInit;
    private Mesh[] _meshs;
    private LineRenderer[] _lines;
    private int _size;
    private ChartType _chartType;
    private Vector3 _center;
    private Color _color;

    private void Start ()
    {
        if (_isInit)
        {
            return;
        }
        _isInit = false;
        _color = new Color (1.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// Needs at least three points; a second call, or a size below 3, returns with no change. Every
    /// triangle starts collapsed onto the center until setPoint moves its outer vertices.
    /// </summary>
    public void init (Transform transform, int size, ChartType type, Vector3 center)
    {
        if (_isInit || 3 > size)
        {
            return;
        }
        _size = size;
        _chartType = type;
        _center = center;
        _meshs = new Mesh[size];
        _lines = new LineRenderer[size];
        for (int index = 0; size > index; ++index)
        {
            switch (_chartType)
            {
                case ChartType.CHART_LINE:
                    GameObject line_object = new GameObject ("line" + index);
                    line_object.transform.parent = transform;
                    _lines [index] = line_object.AddComponent<LineRenderer> ();
                    _lines [index].material = new Material (Shader.Find ("Sprites/Default"));
                    break;
                case ChartType.CHART_MESH:
                    // Vertices
                    Vector3[] vertices = new Vector3[3];
                    vertices [0] = _center;
                    vertices [1] = _center;
                    vertices [2] = _center;
                    // Mesh
                    _meshs [index] = new Mesh ();
                    _meshs [index].vertices = vertices;
                    // Triangles
                    int[] tri = new int[3];
                    Vector3 u = _meshs [index].vertices [1] - _meshs [index].vertices [0];
                    Vector3 v = _meshs [index].vertices [2] - _meshs [index].vertices [1];
                    Vector3 n = Vector3.Cross (u, v);
                    // All three vertices equal the center here, so u, v and n are zero and the dot
                    // product is 0. The else branch therefore always picks the 0, 2, 1 order.
                    if (Vector3.Dot (Camera.main.transform.position, n) > 0.0f)
                    {
                        tri [0] = 0;
                        tri [1] = 1;
                        tri [2] = 2;
                    }
                    else
                    {
                        tri [0] = 0;
                        tri [1] = 2;
                        tri [2] = 1;
                    }
                    _meshs [index].triangles = tri;
                    // UV
                    _meshs [index].uv = new Vector2[]{
                        new Vector2 (0, 1),
                        new Vector2 (1, 1),
                        new Vector2 (0, 0)
                    };
                    _meshs [index].RecalculateNormals ();
                    _meshs [index].RecalculateBounds ();
                    _meshs [index].Optimize ();

                    GameObject mesh_object = new GameObject ("mesh" + index);
                    mesh_object.transform.parent = transform;
                    MeshRenderer meshRenderer = mesh_object.AddComponent<MeshRenderer> ();
                    meshRenderer.material = new Material (Shader.Find ("Sprites/Default"));
                    MeshFilter meshFilter = mesh_object.AddComponent<MeshFilter> ();
                    meshFilter.mesh = _meshs [index];
                    break;
            }
        }
        _isInit = true;
    }

    public void setPoint (int index, float length)
    {
        if (!_isInit || _size <= index)
        {
            return;
        }
        // The angle starts at 90 degrees, pointing straight up, and steps clockwise. The integer
        // division truncates: size 5 with index 1 gives 90 - 72 = 18 degrees, and size 7 with
        // index 1 gives 90 - 51 = 39.
        double rad = (Math.PI * (90 - 360 * index / _size)) / 180;
        float x = (float)(Math.Cos (rad) * length) + _center.x;
        float y = (float)(Math.Sin (rad) * length) + _center.y;
        // Previous segment, wrapping so that index 0 maps to size - 1. The new point ends segment
        // index_num and starts segment index.
        int index_num = (index - 1 + _size) % _size;
        switch (_chartType)
        {
            case ChartType.CHART_MESH:
                // Vertex 1 is this segment's own point and vertex 2 is the next one. The array is
                // copied out, changed and assigned back because Mesh.vertices returns a copy.
                Vector3[] vertices = _meshs [index].vertices;
                vertices [1] = new Vector3 (x, y, _center.z);
                _meshs [index].vertices = vertices;
                Vector3[] vertices2 = _meshs [index_num].vertices;
                vertices2 [2] = new Vector3 (x, y, _center.z);
                _meshs [index_num].vertices = vertices2;
                break;
            case ChartType.CHART_LINE:
                // Position 0 starts this line at the point, and position 1 ends the previous line
                // at the same place.
                _lines [index].SetPosition (0, new Vector3 (x, y, _center.z));
                _lines [index_num].SetPosition (1, new Vector3 (x, y, _center.z));
                break;
        }
    }

    public void setColor (Color color)
    {
        if (!_isInit)
        {
            return;
        }
        _color = color;
        for (int index = 0; _size > index; ++index)
        {
            switch (_chartType)
            {
                case ChartType.CHART_MESH:
                    // One colour per vertex, matching the three vertices in each triangle.
                    _meshs [index].colors = new Color[]{
                        _color,
                        _color,
                        _color
                    };
                    break;
                case ChartType.CHART_LINE:
                    _lines [index].SetColors (_color, _color);
                    break;
            }
        }
    }

    public void setLineWidth (float width)
    {
        if (!_isInit)
        {
            return;
        }
        // Only line segments have a width, so in mesh mode this loop changes nothing.
        for (int index = 0; _size > index; ++index)
        {
            switch (_chartType)
            {
                case ChartType.CHART_LINE:
                    _lines [index].SetWidth (width, width);
                    break;
            }
        }
    }

    // Update is called once per frame
    private void Update ()
    {
    }

    /// <summary>
    /// Only later setPoint calls use the new center; triangle centers and outer points that already
    /// exist stay where they are.
    /// </summary>
    public void setCenter (Vector3 center)
    {
        _center = center;
    }
}
