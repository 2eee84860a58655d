using UnityEngine;
using UnityEngine.UI;

//Script for scaling the map from the upper left corner of the screen
public class MapNavigator : MonoBehaviour {

    public Camera mapCamera;
    private RectTransform map; //the actual map gameObject
    private Vector2 mapSize;
    //startMapScale is the original map scale;
    //mapScale is the scaled up version of the map
    private Vector3 startMapScale; 
    public Vector3 mapScale;

    private Vector3 startMapPosition;

    //UI information panel heights are used to position map when expanded
    public GameObject speciesInfoPanel;
    private RectTransform speciesInfoPanelRectTransform;
    public GameObject headerPanel;
    private RectTransform headerPanelRectTransform;
    public GameObject hintPanel;
    private RectTransform hintPanelRectTransform;

    [Tooltip("Indicates that the map can be expanded or contracted.")]
    public RawImage scaleIcon;
    public Texture expandIcon;
    public Texture contractIcon;

    private bool expanded; //indicates whether the map is expanded or not
    private bool markerPlaced; //indicates whether a marker has already been placed
    private Rect expandedMap;
    public GameObject markerPrefab;
    public float markerDiameter = 10;
    public float markerHeight = 20;
    private GameObject marker;

	// Use this for initialization
	void Start () {
        map = GetComponent<RectTransform>();
        startMapScale = map.localScale;
        startMapPosition = map.anchoredPosition3D;

        speciesInfoPanelRectTransform = speciesInfoPanel.GetComponent<RectTransform>();
        headerPanelRectTransform = headerPanel.GetComponent<RectTransform>();
        hintPanelRectTransform = hintPanel.GetComponent<RectTransform>();
    }

    //scales map, and places marker on world if map is clicked
    public void mapClicked()
    {
        //Maps the map image to the world space
        if (!expanded)
        {
            // The first click only expands the map. After that, clicks alternate between placing a
            // marker and removing it.
            expanded = true;
            map.localScale = mapScale;
            scaleIcon.texture = contractIcon;
            centerMapOnOpenScreen();
        }
        //Places marker using relative mouse position based on map image coordinates
        else if (!markerPlaced)
        {
            Vector2 mousePos = calculateMapCoordinates(); //xz coordinates of mouse relative to mapImage
            Vector3 worldPoint = calculateWorldPoint(mousePos); //xyz world space coordinates relative to marker
            placeMapMarker(worldPoint);
        }
        //Blanket conditional without condition for easy modification
        //Removes marker if clicked a second time while still expanded
        else{

            // Unity's null check also covers a marker object that was already destroyed.
            if(marker != null)
            {
                Destroy(marker);
            }

            markerPlaced = false;
        }
    }

    //centers map horizontal and vertically
    public void centerMapOnOpenScreen()
    {
        if (expanded)
        {
            float headerHeight = headerPanelRectTransform.rect.height / 2f;
            float cardWidth = speciesInfoPanelRectTransform.rect.width / 2f;
            float hintHeight = hintPanelRectTransform.rect.height;

            // Integer division, e.g. a 1920x1080 screen gives -960 and 540 before panel offsets.
            float screenMidpointX = -Screen.width / 2;
            float screenMidpointY = Screen.height / 2;

            //Shifts mid points to accomodate open UI panels
            if (speciesInfoPanel.activeSelf)
            {
                screenMidpointX -= cardWidth;
            }
            if (hintPanel.activeSelf)
            {
                // Half the header height plus the full hint height, e.g. header 100 and hint 200
                // lower the centre by 250.
                screenMidpointY -= headerHeight + hintHeight;
            }
            else
            {
                screenMidpointY -= headerHeight;
            }

            // Moving the map makes expandedMap and mapSize stale; the call below recomputes them
            // and its return value is not used.
            map.anchoredPosition3D = (new Vector3(screenMidpointX, screenMidpointY, 0));

            //perform calc after map location has shifted
            calculateMapCoordinates();
        }
        
    }

    //Fires a ray from the scaled up map position and seaches for the 
    //first encountered Mesh Collider of layer "Map"
    Vector3 calculateWorldPoint(Vector2 mapPosition)
    {
        // Pixel offset becomes a 0..1 viewport fraction of mapCamera, e.g. 300 px into a 600 px
        // map gives 0.5. mapSize must already have been set by calculateMapCoordinates.
        float mouseXProp = mapPosition.x / mapSize.x;
        float mouseYProp = mapPosition.y / mapSize.y;

        Vector3 mapPoint = mapCamera.ViewportToWorldPoint(new Vector3(mouseXProp, mouseYProp, 0));
        Vector3 worldPoint = Vector3.zero;
        RaycastHit mapHit;
        int mapLayer = 0x8000; //layer mask of the "Map" layer
        // Only colliders in mapLayer are hit, and triggers are ignored. With no hit within 1500
        // units straight down, Vector3.zero is returned.
        if (Physics.Raycast(mapPoint, Vector3.down, out mapHit, 1500f, mapLayer, QueryTriggerInteraction.Ignore))
        {
            worldPoint = mapHit.point;
        }

        return worldPoint;
    }

    //calculates position of mouse on RawImageMap for fetching world coordinates
    Vector2 calculateMapCoordinates()
    {
        //map image world corners form expandedMap Rect
        Vector3[] corners = new Vector3[4];
        map.GetComponent<RawImage>().rectTransform.GetWorldCorners(corners);
        // Built from the bottom-left (corners[0]) and top-right (corners[2]) world corners.
        expandedMap = new Rect(corners[0], corners[2] - corners[0]);
        mapSize = corners[2] - corners[0];

        Vector3 lowerLeft = corners[0]; //starting corner of calculation

        Vector3 mousePos = Input.mousePosition;
        // Pixel offset from the map's lower-left corner; it falls outside 0..mapSize when the
        // mouse is off the map.
        float x = mousePos.x - lowerLeft.x;
        float z = mousePos.y - lowerLeft.y;
        Vector2 point = new Vector2(x, z);

        return point;
    }

    //scales map back down if clicked away from map
    private void minimizeMap()
    {
        // expandedMap is whatever the last calculateMapCoordinates call stored. Clicks on the
        // header, or on the species panel while it is shown, keep the map open.
        if (Input.GetMouseButtonDown(0) && expanded && !expandedMap.Contains(Input.mousePosition)) //if mouse clicked off this object
        {
            if (!(rectTransformToWorldRect(headerPanelRectTransform).Contains(Input.mousePosition)))
            {
                if (!speciesInfoPanel.activeSelf || !rectTransformToWorldRect(speciesInfoPanelRectTransform).Contains(Input.mousePosition))
                {
                    expanded = false;
                    map.localScale = startMapScale;
                    map.anchoredPosition3D = startMapPosition;
                    scaleIcon.texture = expandIcon;
                }
            }
        }
    }

    //instantiates physical map marker in world space
    private void placeMapMarker(Vector3 worldPoint)
    {
        // Lifted by half of markerHeight, e.g. 10 units for the default 20.
        Vector3 markerPoint = new Vector3(worldPoint.x, worldPoint.y + markerHeight/2, worldPoint.z);
        marker = Instantiate(markerPrefab, markerPoint, markerPrefab.transform.rotation);
        markerPlaced = true;
    }

    //translates RectTransform to World Rect and returns it
    public Rect rectTransformToWorldRect(RectTransform rectTransform)
    {
        Vector3[] corners = new Vector3[4];
        rectTransform.GetWorldCorners(corners);
        Rect openRect = new Rect(corners[0], corners[2] - corners[0]);
        return openRect;
    }

    //returns rect of the expandedMap
    public Rect getMapRect()
    {
        if (expanded)
        {
            // The expanded rect is cached; the collapsed rect is measured fresh on each call.
            return expandedMap;
        }
        else
        {
            return rectTransformToWorldRect(map);
        }
    }

    //returns if map is expanded
    public bool isExpanded()
    {
        return expanded;
    }

    /// <summary>
    /// Lets a marker removed elsewhere reset the state, so the next expanded click places a marker
    /// instead of removing one.
    /// </summary>
    public void setMarkerPlaced(bool placed)
    {
        markerPlaced = placed;
    }

	// Update is called once per frame
	void Update () {
        minimizeMap();
    }
}
