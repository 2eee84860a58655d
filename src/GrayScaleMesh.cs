using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds terrain meshes from a grayscale height texture, one vertex per sampled pixel. The result
/// is split across several child meshes, at row ends, whenever one mesh would pass MeshVertexLimit.
/// </summary>
public class GrayScaleMesh : MonoBehaviour {

    /// <summary>
    /// Kept below 65535 so each child mesh fits Unity's default 16-bit index buffer.
    /// </summary>
    private const int MeshVertexLimit = 65000; // Int16 Limit is 32,767 and Int32 Limit is 2,147,483,647

    public float deformationScale = 5;
    public bool dynamicGeneration = true;
    public int meshResolutionX;
    public int meshResolutionY;
    private Dictionary<Mesh, List<Vector2>> meshes; //meshes with their associated uv
    public Texture2D sourceTexture;
    private Transform meshParent; //parent of meshTransforms
    private Dictionary<Mesh, Transform> meshTransforms;
    public Material defalutMeshMaterial;

    // Use this for initialization
    void Start () {
        // Generated meshes go under a separate root object, not under this transform.
        meshParent = new GameObject("GeneratedMeshParent").transform;
        meshTransforms = new Dictionary<Mesh, Transform>();
        Debug.Log(sourceTexture.name + " " + sourceTexture.width + " x " + sourceTexture.height);
        meshes = new Dictionary<Mesh, List<Vector2>>();
        generateMesh(sourceTexture, null);
	}

    /// <summary>
    /// Destroys all generated child objects and empties both maps. It must run before each rebuild,
    /// since calculateVertices adds new keys and names children from meshes.Count.
    /// </summary>
    void clearMeshes()
    {
        //Destroy contained meshes and their gameObjects
        foreach (KeyValuePair<Mesh, Transform> pair in meshTransforms)
        {
            Destroy(pair.Value.gameObject);
            Destroy(pair.Key);
        }
        meshTransforms.Clear();

        meshes.Clear();
    }

    //checks that the mesh resolution settings are set correctly
    bool meshResolutionCheck(Texture2D texture)
    {
        //recopy of resoultion to avoid setting to null var by limit
        int resX = meshResolutionX;
        int resY = meshResolutionY;
        // Non-positive resolutions are set to 0 and fail the check. Values above the texture size
        // are clamped and still pass, e.g. resX 300 on a 256-wide texture becomes 256.
        bool condition = true;

        if (resX <= 0)
        {
            meshResolutionX = 0;
            condition = false;
        }
        else if (resX > texture.width)
        {
            meshResolutionX = texture.width;
        }
        if (resY <= 0)
        {
            meshResolutionY = 0;
            condition = false;
        }
        else if (resY > texture.height)
        {
            meshResolutionY = texture.height;
        }

        return condition;
    }

    /// <summary>
    /// Rebuilds all child meshes under meshParent. If the check fails, old meshes stay unless
    /// dynamicGeneration is on, in which case they are removed. Always returns meshParent.
    /// </summary>
    Transform generateMesh(Texture2D texture, Material meshMaterial)
    {
        if (meshResolutionCheck(texture))
        {
            //Assigns passed material or falls back to default material if none passed
            if(meshMaterial == null)
            {
                meshMaterial = defalutMeshMaterial; //falls back to default material if null
            }

            //Clear Meshes
            clearMeshes();

            //Assign vertices
            calculateVertices(texture, meshMaterial);

            //Assign triangles and generate meshMesh for each mesh
            foreach (KeyValuePair<Mesh, List<Vector2>> pair in meshes)
            {
                Mesh mesh = pair.Key;
                List<Vector2> uv = pair.Value;

                Debug.Log("vertices count: " + mesh.vertices.Length);
                Debug.Log("uv count: " + uv.Count);
                // Vertices were assigned in calculateVertices, so indices are computed per child
                // mesh from its own vertex count.
                mesh.triangles = calculateTriangles(pair.Key.vertices);
                mesh.RecalculateNormals();
                // The UV list matches the vertex list one to one, since both were appended
                // together.
                mesh.SetUVs(0, uv);

                meshTransforms[mesh].GetComponent<MeshFilter>().mesh = mesh;
                meshTransforms[mesh].parent = meshParent;
            }
        }
        else if (dynamicGeneration)
        {
            clearMeshes();
        }

        return meshParent;
    }

    //Calculate the mesh vertices based on Texture2D pixel value
    void calculateVertices(Texture2D texture, Material meshMaterial)
    {
        Vector3 pos = transform.position;
        // meshResolutionCheck has made both resolutions positive, so these divisions are never by
        // zero. Integer stride, e.g. a 512-wide texture at resolution 128 samples every 4th pixel.
        int meshIncrementX = texture.width / meshResolutionX;
        int meshIncrementY = texture.height / meshResolutionY;
        // UVs step evenly from 0 toward 1; at resolution 4 they run 0, 0.25, 0.5, 0.75.
        float uIncrement = 1f / meshResolutionX;
        float vIncrement = 1f / meshResolutionY;
        float uv1 = 0f; float uv2 = 0f;

        Debug.Log("uIncrement: " + uIncrement + " vIncrement: " + vIncrement);
        Debug.Log("Vertices = " + meshResolutionX + " * " + meshResolutionY + " = " + meshResolutionX * meshResolutionY);

        int vertexCount = 0;
        //Handler of Int16 Max vertex count exception

        List<Mesh> newMeshes = new List<Mesh>();
        Dictionary<Mesh, List<Vector3>> meshVertices = new Dictionary<Mesh, List<Vector3>>();
        newMeshes.Add(new Mesh());
        // The first child mesh exists before the loop, so every vertex has a target.
        meshTransforms.Add(newMeshes[newMeshes.Count - 1], createNewMeshGameObject(texture, meshMaterial, "MeshChild" + meshes.Count));
        meshVertices.Add(newMeshes[newMeshes.Count - 1], new List<Vector3>());
        meshes.Add(newMeshes[newMeshes.Count - 1], new List<Vector2>());
        bool finalMesh = false;
        
        
        for(int h = 0; h < meshResolutionY; h++)
        {
            for(int w = 0; w < meshResolutionX; w++)
            {
                if (h < texture.height && w < texture.width)
                {
                    // Vertices sit one world unit apart on x and z, offset by this object's
                    // position; only y comes from the texture.
                    float posX = (pos.x + w);
                    float posY = (pos.y + calculateYPosFromGrayScale(texture.GetPixel(w * meshIncrementX, h*meshIncrementY).grayscale));
                    float posZ = (pos.z + h);
                    meshVertices[(newMeshes[newMeshes.Count - 1])].Add(new Vector3(posX, posY, posZ));
                    meshes[newMeshes[newMeshes.Count - 1]].Add(new Vector2(uv1, uv2));

                    //Check if new mesh is needed due to Int16 vertex exception
                    if (w == meshResolutionX - 1 && h + 1 < meshResolutionY && vertexCount + 1 + meshResolutionX > MeshVertexLimit)
                    {
                        // Seals the mesh at the end of a row when the next row would pass the limit.
                        // That row is also copied as the first row of the next mesh, so they join.
                        List<Vector3> rowVertices = meshVertices[newMeshes[newMeshes.Count - 1]].GetRange(vertexCount + 1 - meshResolutionX, meshResolutionX);
                        List<Vector2> rowUV = meshes[newMeshes[newMeshes.Count - 1]].GetRange(vertexCount + 1 - meshResolutionX, meshResolutionX);
                        newMeshes[newMeshes.Count - 1].vertices = meshVertices[newMeshes[newMeshes.Count-1]].ToArray();
                        //sets new mesh
                        newMeshes.Add(new Mesh());
                        meshTransforms.Add(newMeshes[newMeshes.Count - 1], createNewMeshGameObject(texture, meshMaterial, "MeshChild" + meshes.Count));
                        meshVertices.Add(newMeshes[newMeshes.Count - 1], new List<Vector3>());
                        meshes.Add(newMeshes[newMeshes.Count - 1], new List<Vector2>());
                        vertexCount = 0;

                        Debug.Log("MeshChild" + meshes.Count + " created!");

                        //Restart with new mesh
                        meshVertices[(newMeshes[newMeshes.Count - 1])].AddRange(rowVertices);
                        meshes[newMeshes[newMeshes.Count - 1]].AddRange(rowUV);
                        vertexCount += meshResolutionX - 1;
                    }

                    vertexCount++;
                }

                uv1 += uIncrement;
            }
            uv1 = 0;
            uv2 += vIncrement;
        }

        //Sets vertices of last mesh created
        newMeshes[newMeshes.Count - 1].vertices = meshVertices[newMeshes[newMeshes.Count - 1]].ToArray();

        Debug.Log("Final uv: " + uv1 + " , " + uv2);

    }

    /// <summary>
    /// Values below 0.5 push the vertex down, the rest push it up, both scaled by deformationScale.
    /// With scale 5, 0.2 gives -1 and 0.8 gives 4, so the surface jumps from about -2.5 to 2.5 at
    /// 0.5.
    /// </summary>
    float calculateYPosFromGrayScale(float grayscale)
    {
        //0 <= x <= 0.5 is depth derived
        //0.5 < x <= 1 is height derived
        float posY = 0;
        if(grayscale < 0.5f)
        {
            posY = -(grayscale * deformationScale);
        }
        else
        {
            posY = (grayscale * deformationScale);
        }
        return posY;
    }

    /// <summary>
    /// Vertices are row-major with rows meshResolutionX long. Each cell c makes two triangles from
    /// c, c+1, c+res and c+res+1, and the loop stops before the last row, which has no row beyond
    /// it.
    /// </summary>
    int[] calculateTriangles(Vector3[] vertices)
    {
        List<int> triangles = new List<int>();

        for(int cell = 0; cell < vertices.Length && cell + meshResolutionX + 1 < vertices.Length; cell++)
        {
            //prevents creating triangle between last cell of previous row and first cell of next row
            if((cell + 1)%meshResolutionX == 0)
            {
                // The last vertex in a row has no right neighbour, so it never starts a quad.
                cell++;
            }

            // Clockwise seen from above, so with z growing per row the faces point up.
            triangles.Add(cell + 1);
            triangles.Add(cell);
            triangles.Add(cell + meshResolutionX);
            triangles.Add(cell + meshResolutionX);
            triangles.Add(cell + meshResolutionX + 1);
            triangles.Add(cell + 1);
            
        }

        return triangles.ToArray();
    }

    /// <summary>
    /// Creates an unparented child with a filter and a renderer; generateMesh assigns its mesh and
    /// parent afterwards.
    /// </summary>
    Transform createNewMeshGameObject(Texture2D texture, Material material, string name = "Mesh")
    {
        
        GameObject child = new GameObject(name);
        MeshFilter meshFilter = child.AddComponent<MeshFilter>();
        MeshRenderer meshRenderer = child.AddComponent<MeshRenderer>();
        meshRenderer.material = material;
        material.SetTexture("_MainTex", texture);
        return child.transform;
    }

    // Update is called once per frame
    void Update () {
        // With dynamicGeneration on, the terrain is destroyed and rebuilt every frame, so texture
        // or resolution changes show at once.
        if (dynamicGeneration)
        {
            generateMesh(sourceTexture, null);
        }		
	}
}
