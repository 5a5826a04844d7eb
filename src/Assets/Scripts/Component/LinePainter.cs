/*
 * Draws each line as a new child object with its own LineRenderer, stacking successive lines back
 * along local z and cycling their material through three mobile shaders.
 */
using UnityEngine;

public class LinePainter : MonoBehaviour
{
    /// <summary>
    /// Starts at 0 and drops by one per line, so it sets both the next child's z depth and its
    /// shader choice.
    /// </summary>
    private int __index = 0;

	void Start ()
    {
       
	}
	
    public void DrawHorizontalLine(Vector3 src, Vector3 dst, float width)
    {
        GameObject child = new GameObject("Child");
        child.transform.SetParent(this.transform);
        child.transform.localPosition = MakePosition();
        child.transform.localScale = Vector3.one;
      
        LineRenderer line = MakeLineRenderer(child);
        line.startWidth = width;
        line.endWidth = width;
        line.SetPosition(0, src);
        line.SetPosition(1, dst);
        
        __index -= 1;
    }

    private Vector3 MakePosition()
    {
        return new Vector3(0f, 0f, __index);
    }

    private LineRenderer MakeLineRenderer(GameObject target)
    {
        LineRenderer line = target.AddComponent<LineRenderer>();
        line.material = MakeMaterial();
        line.SetColors(Color.black, Color.white);
        line.SetVertexCount(2);
        // Points are read in the child's local space, so src and dst are relative to the child,
        // which sits at the painter's origin apart from its z offset.
        line.useWorldSpace = false;
        return line;
    }

    private Material MakeMaterial()
    {
        string shaderName = string.Empty;

        // C# remainder keeps the sign of __index, which never rises above 0 here, so results are
        // 0, -1 or -2; for example -4 % 3 is -1, giving Mobile/Diffuse.
        switch (__index % 3)
        {
            case 0:
                shaderName = "Mobile/Unlit (Supports Lightmap)";
                break;
            case -1:
                shaderName = "Mobile/Diffuse";
                break;
            case -2:
                shaderName = "Mobile/VertexLit";
                break;
            default:
                break;
        }

        return new Material(Shader.Find(shaderName));
    }
}
