/*
 * Checks GrayScaleMesh, which turns a grayscale texture into terrain meshes under a parent object.
 * Heights makes a repeating gray pattern and NewTerrain places the terrain at (10, 1, 20); tests
 * step once and then inspect every MeshFilter in the scene for vertex positions, UVs, triangles,
 * splitting and rebuilding.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TerrainTests : SceneTest {
    static Texture2D Heights(int width, int height) {
        Texture2D texture = new Texture2D(width, height) { name = "Heights" };
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++) {
                // Gray cycles through 0 to 1 in twelfths; for width 4, pixel (1, 1) gets 5 % 13 /
                // 12 = 5/12, so values fall on both sides of 0.5.
                float gray = (x + width * y) % 13 / 12f;
                texture.SetPixel(x, y, new Color(gray, gray, gray));
            }
        return texture;
    }

    static GrayScaleMesh NewTerrain(Texture2D texture, int resolutionX, int resolutionY, bool dynamicGeneration) {
        GrayScaleMesh terrain = Add<GrayScaleMesh>("Terrain", new Vector3(10, 1, 20));
        terrain.sourceTexture = texture;
        terrain.meshResolutionX = resolutionX;
        terrain.meshResolutionY = resolutionY;
        terrain.dynamicGeneration = dynamicGeneration;
        terrain.defalutMeshMaterial = new Material();
        return terrain;
    }

    /// <summary>
    /// Collects the mesh of every MeshFilter in the scene.
    /// </summary>
    static Mesh[] Meshes() => Object.FindObjectsOfType<MeshFilter>().Select(filter => filter.mesh).ToArray();

    [Fact]
    public void BuildsAVertexPerPixelWithHeightFromGrayscaleUVsAndTwoTrianglesPerCell() {
        Texture2D texture = Heights(4, 3);
        NewTerrain(texture, 4, 3, false);
        Engine.Step();

        MeshFilter filter = Assert.Single(Object.FindObjectsOfType<MeshFilter>());
        Assert.Equal("GeneratedMeshParent", filter.transform.parent.gameObject.name);
        Assert.Same(texture, filter.GetComponent<MeshRenderer>().material.GetTexture("_MainTex"));
        Mesh mesh = filter.mesh;
        for (int h = 0; h < 3; h++)
            for (int w = 0; w < 4; w++) {
                float gray = texture.GetPixel(w, h).grayscale;
                // Each vertex sits at the terrain position plus (w, height, h), with height 5
                // times gray and negated below 0.5; gray 5/12 gives a y of about 1 - 2.08.
                Near(new Vector3(10 + w, 1 + (gray < 0.5f ? -gray : gray) * 5, 20 + h), mesh.vertices[h * 4 + w]);
                // UVs divide by the resolution, not resolution minus one, so the last column has u
                // = 0.75.
                Near(new Vector2(w / 4f, h / 3f), mesh.uv[h * 4 + w]);
            }
        int[] cells = { 0, 1, 2, 4, 5, 6 };
        // Cells start at every index except the last column's (3 and 7); each gives two triangles,
        // with c + 4 being the vertex one row up.
        Assert.Equal(cells.SelectMany(c => new[] { c + 1, c, c + 4, c + 4, c + 5, c + 1 }), mesh.triangles);
    }

    [Fact]
    public void SplitsTheMeshAtTheRowEndBefore65000VerticesAndStartsTheNextWithThatRow() {
        NewTerrain(Heights(300, 300), 300, 300, false);
        Engine.Step();
        Mesh[] meshes = Meshes();
        // 65000 / 300 leaves room for 216 full rows (64800 vertices); the second mesh repeats row
        // 215 and takes the remaining 84 rows, 85 in all.
        Assert.Equal(new[] { 216 * 300, 85 * 300 }, meshes.Select(mesh => mesh.vertices.Length));
        Assert.Equal(meshes[0].vertices.Skip(215 * 300), meshes[1].vertices.Take(300));
        Assert.Equal(meshes[0].uv.Skip(215 * 300), meshes[1].uv.Take(300));
    }

    [Fact]
    public void ResolutionAboveTheTextureIsClampedAndZeroBuildsNothing() {
        // Width 10 on a 4-pixel texture is clamped to 4, and the zero-width terrain builds
        // nothing, so only a 12-vertex mesh remains.
        GrayScaleMesh clamped = NewTerrain(Heights(4, 3), 10, 3, false);
        NewTerrain(Heights(4, 3), 0, 3, false);
        Engine.Step();
        Assert.Equal(4, clamped.meshResolutionX);
        Assert.Equal(12, Assert.Single(Meshes()).vertices.Length);
    }

    [Fact]
    public void DynamicGenerationRebuildsEachFrameAndClearsWhenTheCheckFails() {
        GrayScaleMesh terrain = NewTerrain(Heights(4, 3), 4, 3, true);
        Engine.Step();
        Mesh first = Assert.Single(Meshes());
        terrain.sourceTexture.SetPixel(0, 0, new Color(1, 1, 1));
        Engine.Step();
        // A white pixel at (0, 0) must raise vertex 0 to 1 + 5 on the next step.
        Assert.Equal(1 + 5, Assert.Single(Meshes()).vertices[0].y, 3);
        // Unity's Object bool conversion is false once the object is destroyed, so the old mesh
        // was replaced rather than reused.
        Assert.False(first);

        // A zero row count fails the check and leaves no meshes at all.
        terrain.meshResolutionY = 0;
        Engine.Step();
        Assert.Empty(Meshes());
    }
}
