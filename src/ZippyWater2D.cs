/*
 * Simulates a 2D water surface as a row of spring-driven points and draws it as a strip mesh.
 * Per-column trigger colliders are built alongside the points. Awake builds all point arrays,
 * colliders and the mesh once, then runs one simulation step so the mesh starts with real
 * positions. After that, FixedUpdate advances the surface only while UpdateColliderMotions is set,
 * in this order: dustlet splashes, texture scroll, wind, the spring step, then the mesh upload.
 * The Splash and ForceWaterDown methods write straight into the shared yVelocity array, which the
 * next step turns into motion.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof (BuoyancyEffector2D))]
[RequireComponent(typeof(MeshFilter))]
public class ZippyWater2D : MonoBehaviour
{
    #region Variables

    public bool CameraWater = false;
    [Range(0, 10)]
    public float waveSplashZone = 0;

	public bool Wind = false;
	[Range(0, 0.05f)]
	public float WaveDepth = 0;
	[Range(0, 1)]
	public float tiling = 0;
	[Range(-0.05f, 0.05f)]
	public float textureScroll = 0;
	public int sortingOrder = 0;
	[SortingLayer]
	public int SortingLayerID = 0;
	public ParticleSystem Splashparticles;
	public ParticleSystem particles;
	public AudioClip[] SplashSound;
	public AudioClip[] SplashSoundBIG;

	public Color Viz = Color.white;
	public Color NoViz = Color.white;
	[Range(1, 15)]
	public int detailLevel = 5;
	public float Width = 10f;
	public float HeightMultiplier = 10f;
	public float TopOfZippy = -0.1f;
	[Range(0.04f, 0.5f)]
	public float cameraColliderUpdateRate = 0.2f;
	public float springConstant = 0.04f;
	public float damping = 0.04f;
	[Range(0.005f, 0.05f)]
	public float spread = 0.05f;
	[Range(0, 15)]
	public int spreadPasses = 10;
	public float SplashForce = 0.1f;
	[Range(1, 20)]
	public float maxSplashForce = 10f;
	[Range(3, 20)]
	public int dustletInterval = 3;
	public float _DustLetFrequency = 0.1f;
	[Range(0, 0.04f)]
	public float windForce = 0.002f;
	[Range(-10, 10)]
	public float windSpeed = 3f;
	[Range(0.05f, 1)]
	public float maxVelocity = 1f;
	[Range(0, 5)]
	public float waveLength = 0.15f;
	public float leftBounds = 50f;
	public float rightBounds = 50f;
	public bool isGradient = true;
	public float uvTiling = 1f;
	[Range(0, 1)]
	public float uvWaveDistortion = 0.25f;
	public float textureTiling = 0.2f;
	public float SplashParticleMultiplier = 6f;
	[Range(0, 5)]
	public int numberOfSplashParticles = 2;
	[Range(0, 100)]
	public float particleMultiplier = 4f;
	[Range(0, 1)]
	public float soundVolume = 0.5f;
	[Range(0.05f, 1)]
	public float soundCooldown = 0.15f;

	public BoxCollider2D col;
	public  PolygonCollider2D Polycol;
	public PolygonCollider2D Polycol2;
	public Transform particleStart;
	public Transform particleEnd;
	public bool UpdateColliderMotions = false;
	public bool AllCollidersAreTriggers = false;
	public float affectIntensity = 1f;
	public bool allowSplashing = true;
	public float clampDownForce = 10f;
	public float randomizeRotationForces = 1f;
	public float randomizeRotationForcesMultiplier = 1f;
	public Transform whirlpoolLeft;
	public Transform whirlpoolRight;

	[HideInInspector]
	public Transform _transform;
	[HideInInspector]
	public Transform particletransform;
	[HideInInspector]
	public MeshFilter meshFilter;
	[HideInInspector]
	public MeshRenderer meshRenderer;
	[HideInInspector]
	public BoxCollider2D boxCollider;

	/// <summary>
	/// World-space vertex pairs built by CalculateZippyVerticiePosition: index 2i is surface point
	/// i and 2i+1 is the bottom point below it.
	/// </summary>
	private Vector2[] Verticies;
	private int VerticiesCount;
	private float[] xPos; 
	private float[] yPos;
	private float[] yVelocity;
	private float[] yPos_Acceleration;
	private GameObject[] ColliderGameObjects;

	[HideInInspector]
	public List<Collider2D> TriggersInWater;
    /// <summary>
    /// Number of columns: Width rounded times detailLevel, e.g. Width 10 and detailLevel 5 give 50
    /// columns, 51 points and 102 vertices.
    /// </summary>
    private int XSize;
    private int yPosLength;

    private Mesh mesh;
    /// <summary>
    /// Last seen transform position; a change between steps is treated as the water moving, and the
    /// delta is passed on to the points and to tracked trigger transforms.
    /// </summary>
    private float LastTopOfGameObject;
    private float LastLeftOfGameObject;
    /// <summary>
    /// Transforms that are shifted by the same deltaX and deltaY as the water whenever the object
    /// moves.
    /// </summary>
    public List<Transform> transformPositionsGivenToTriggers;
	/// <summary>
	/// Set by the first mesh build so that colors and triangles are generated only once, as the
	/// vertex count never changes afterwards.
	/// </summary>
	private bool registeredVerts = false;
	private bool registeredTris = false;
    private Vector2[] UV;
    /// <summary>
    /// Local-space copy of Verticies in reversed order, so even indices are bottom points and odd
    /// indices are surface points.
    /// </summary>
    private Vector3[] verticies;
    /// <summary>
    /// Neighbour transfers from the last spread pass, reused afterwards to nudge positions;
    /// allocated once with one slot per point.
    /// </summary>
    private float[] leftDeltas;
    private float[] rightDeltas;
    /// <summary>
    /// Scripts on the generated column objects, indexed the same way as the points they sit over.
    /// </summary>
    private ZippyWater2DCollider[] ZippyCollider;
    /// <summary>
    /// Snapshot of a collider offset and size; the polygon entries store Vector2.zero for size
    /// because only their offset is restored.
    /// </summary>
    [System.Serializable]
    public class ColliderPositions
    {
        public Vector2 offset;
        public Vector2 size;

        public ColliderPositions (Vector2 off, Vector2 size)
        {
            offset = off;
            this.size = size;
        }
    }

    /// <summary>
    /// Filled in a fixed order by CacheColliderPositions: box collider at 0, Polycol at 1, Polycol2
    /// at 2; CacheColgiderOneAndTwo reads them back by those indices.
    /// </summary>
    public List<ColliderPositions> positions = new List<ColliderPositions>();

    public void CacheColliderPositions()
    {
        if(col == null || Polycol == null || Polycol2 == null)
        {
            Debug.LogError("We are missing some colliders on water");
            return;
        }
        positions.Add(new ColliderPositions(col.offset, col.size));
        positions.Add(new ColliderPositions(Polycol.offset, Vector2.zero));
        positions.Add(new ColliderPositions(Polycol2.offset, Vector2.zero));
    }
    #endregion Variables

    #region Startup
    /// <summary>
    /// Order matters: the components must be cached before mesh generation uses them, and the
    /// simulation step must fill Verticies before the final UpdateVerts uploads real positions.
    /// </summary>
    void Awake ()
	{
        SetupZippyWaterVariables();
        GenerateZippyMesh();
        RandomMatOffset();
        SetMatOffset(true);
        ApplyWind();
        CalculateZippyVerticiePosition();
        UpdateVerts();
	}

    #endregion

    #region Update & UpdateMesh
    /// <summary>
    /// Converts Verticies to local space, uploads them, and on the first call also builds colors
    /// and triangles; the UVs are redone on every call when gradient distortion is active.
    /// </summary>
    void UpdateVerts()
    {
        if (verticies == null)
        {
            // The buffer is sized on the first call, so a later change of Width or detailLevel is
            // not picked up here.
            VerticiesCount = Verticies.Length;
            verticies = new Vector3[VerticiesCount];
        }

        for (int i = 0; i < Verticies.Length; i++)
        {
            // Mesh vertices are local to the transform, so world positions are converted; reading
            // from the end flips the pair order to bottom-then-surface.
            Vector3 temp = _transform.InverseTransformPoint(Verticies[VerticiesCount - i - 1]);
            verticies[i].x = temp.x;
            verticies[i].z = temp.z;
			verticies[i].y = temp.y;
        }

        mesh.vertices = verticies;
		// Colors depend only on the vertex count, so one pass is enough.
		if(!registeredVerts)
		{
			GenerateMeshColors();
		}
		if (!registeredTris)
		{
			registeredTris = true;
			List<int> triangles = new List<int>();
			// Builds a triangle strip with the winding flipped on alternate triangles so all faces
			// point the same way; 102 vertices give 100 triangles and 300 indices.
			for (int i = 0; i < VerticiesCount - 2; i += 1)
			{
				if (i % 2 == 0)
				{
					triangles.Add(i + 2);
					triangles.Add(i + 1);
					triangles.Add(i);
				}
				else
				{
					triangles.Add(i + 2);
					triangles.Add(i);
					triangles.Add(i + 1);
				}
			}

			mesh.triangles = triangles.ToArray();
			meshFilter.sharedMesh = mesh;
		}
        // Bounds are only recalculated while still empty, i.e. on the first build.
        if (mesh.bounds.extents.x == 0)
        {
            mesh.RecalculateBounds();
        }
		if (!isGradient)
		{
			return;
		}
		if(uvWaveDistortion == 0)
		{
			return;
		}
        if (UV == null)
        {
            UV = new Vector2[VerticiesCount];
        }

        // counter advances after each surface vertex, so pair k uses the velocity of point
        // yPosLength-1-k, the same point that the reversed pair came from.
        int counter = 0;
        for (int i = 0; i < VerticiesCount; i++)
        {
            if (i % 2 == 1)
            {
                // Surface vertices get v = uvTiling and bottom vertices get v = 0; both are scaled
                // by (1 - velocity * uvWaveDistortion), e.g. velocity 0.2 with distortion 0.25
                // shrinks the UV by 5%.
                UV[i] = new Vector2((verticies[i].x / Width) * uvTiling, 1 * uvTiling) * (1 - this.yVelocity[this.yVelocity.Length - 1 - counter] * uvWaveDistortion);
                counter += 1;
            }
            else
            {
                UV[i] = new Vector2((verticies[i].x / Width) * uvTiling, 0) * (1 - this.yVelocity[this.yVelocity.Length - 1 - counter] * uvWaveDistortion);
            }
        }
        mesh.uv = UV;
        // Passing false keeps the mesh readable, so vertices can be rewritten next step.
        mesh.UploadMeshData(false);

    }

    void FixedUpdate()
    {
        if (!UpdateColliderMotions)
            return;

        // The list is emptied every physics step, so it only holds entries added since the last
        // step.
        if (TriggersInWater.Count > 0)
            TriggersInWater.Clear();

        SpanwnDustlets();
        SetMatOffset(false);
        ApplyWind();
        CalculateZippyVerticiePosition();
        UpdateVerts();
    }
    #endregion

    #region Particle methods
    void PositionParticles()
    {
        if (particles == null)
        {
            return;
        }

        // The emitter box spans the full width and half the height, centred horizontally and
        // placed 0.75 of HeightMultiplier below the surface; the rate scales with width, e.g. 10 *
        // 4 gives 40.
        particles.transform.localScale = new Vector2(Width, HeightMultiplier * 0.5f);
        particles.transform.position = new Vector2(transform.position.x + Width * 0.5f, transform.position.y - HeightMultiplier * 0.75f);
        SetParticleRate(particles, Width * particleMultiplier);
    }

    /// <summary>
    /// The emission module and curve are structs, so the edited curve has to be assigned back to
    /// em.rate to take effect.
    /// </summary>
    void SetParticleRate(ParticleSystem particleSystem, float rate)
    {
        ParticleSystem.EmissionModule em = particleSystem.emission;
        ParticleSystem.MinMaxCurve crv = em.rate;
        crv.constantMax = rate;
        em.rate = crv;
    }
    #endregion

    #region Wave Wind methods
    void ApplyWind()
    {
        if (!Wind)
            return;

        float force = windForce;
        // Phase step between neighbouring points, e.g. waveLength 0.15 over detailLevel 5 gives
        // 0.03 radians, so the sine travels along the surface over time.
        float deltTimeMultiplie = waveLength / detailLevel;
        for (int i = 0; i < XSize; i++)
        {
            if (WaveDepth > 0)
            {
                // Random jitter of up to WaveDepth per step, added on top of the wind sine.
                this.yVelocity[i] += Random.Range(-WaveDepth, WaveDepth);
            }
            this.yVelocity[i] += force * Mathf.Sin(Time.time * windSpeed + i * deltTimeMultiplie);
        }
    }
    #endregion

    #region Setting up the mesh and colliders

    /// <summary>
    /// Sets the sorting order and sorting layer of the water
    /// </summary>
    private void RandomMatOffset()
    {
        meshRenderer.sortingOrder = sortingOrder;
        meshRenderer.sortingLayerID = SortingLayerID;
    }

    /// <summary>
    /// Emits splash particles at a position
    /// </summary>
    public void Splash(Vector2 _pos, float _force, float temp = 0.0f, float OtherBuoy = 2.0f)
    {

        // Forces whose magnitude is below waveSplashZone are ignored entirely.
        if (Mathf.Abs(_force) < waveSplashZone)
            return;

            if (!Splashparticles) return;
            if (temp > OtherBuoy)
            {
                // The square root damps large impacts: force 9 gives 3, so startSpeed is 18 with
                // the default multiplier of 6, lifetime is 1.2, and 2 * 3 = 6 particles are
                // emitted; forces under 1 truncate to zero particles.
                var emitParams = Mathf.Pow(Mathf.Abs(_force), 0.5f);
                Splashparticles.startSpeed = SplashParticleMultiplier * emitParams;

                Splashparticles.startLifetime = emitParams * 0.4f;

                {
                    Splashparticles.transform.position = _pos;
                    Splashparticles.Emit(numberOfSplashParticles * (int)emitParams);
                }

            }

        

    }


    /// <summary>
    /// Offsets the wave animation on the water surface
    /// </summary>
    public void OffsetWaveOnCameraWater(float speed)
    {
        if (!Wind)
            return;

        // Works like ApplyWind, but with a fixed force of 0.01, a caller-supplied speed and no
        // random jitter.
        float force = 0.01f;
        float deltTimeMultiplie = waveLength / detailLevel;
        for (int i = 0; i < XSize; i++)
        {
            this.yVelocity[i] += force * Mathf.Sin(Time.time * speed + i * deltTimeMultiplie);
        }
    }

    /// <summary>
    /// Scales the material texture to the water width
    /// </summary>
    private void ScaleMatToLength()
    {
       // Only the horizontal texture scale follows the width, e.g. Width 10 * textureTiling 0.2
       // repeats the texture twice.
       Vector2 MatScale = new Vector2(Width * textureTiling, meshRenderer.sharedMaterial.mainTextureScale.y);
        meshRenderer.sharedMaterial.mainTextureScale = MatScale;
    }
    #endregion

    #region TaggedColliders Referance array
    public void ToggleZippyColliderTriggers(bool turnOn)
    {
        // The Collider2D follows turnOn, while the ZippyWater2DCollider script is disabled
        // whichever value is passed.
        for (int i = 0; i < ZippyCollider.Length; i++)
        {
            ZippyCollider[i].GetComponent<Collider2D>().enabled = turnOn;
            ZippyCollider[i].enabled = false;
        }
    }
    #endregion

    #region OnEnable / OnDisable
    /// <summary>
    /// Awake runs before OnEnable, so the positions list is already filled the first time this
    /// restores colliders.
    /// </summary>
    void OnEnable()
    {
        CacheColgiderOneAndTwo();
    }
    #endregion OnEnable / OnDisable

    #region Splashing methods

    /// <summary>
    /// Overwrites rather than adds to the point's velocity, so the newest splash at an index
    /// replaces any motion already there.
    /// </summary>
    public void Splash(int index, float force, float temp = 0.0f, float OtherBuoy = 2.0f, bool Play = false)
    {
        if (Mathf.Abs(force) < waveSplashZone)
            return;

        // e.g. force -2 with SplashForce 0.1 gives a velocity between -0.16 and -0.18.
        yVelocity[index] = force * SplashForce * Random.Range(0.8f, 0.9f);

        if (!Splashparticles)
            return;
        if (temp > OtherBuoy)
        {
            // Impact particles are emitted only when temp exceeds OtherBuoy, with lifetime 0.4
            // times the square root of the force.
            var emitParams = Mathf.Pow(Mathf.Abs(force), 0.5f);
            Splashparticles.startSpeed = SplashParticleMultiplier * emitParams;
            Splashparticles.startLifetime = emitParams * 0.4f;
            
                var position1 = new Vector2(xPos[index], yPos[index] - 0.5f);
                Splashparticles.transform.position = position1;
                Splashparticles.Emit(numberOfSplashParticles * (int)emitParams);
        }

        // Play emits a second, independent burst with a longer 0.5 lifetime factor; dustlets rely
        // on this path because they pass temp 0.
        if (Play)
        {
            var emitParams2 = Mathf.Pow(Mathf.Abs(force), 0.5f);
            Splashparticles.startSpeed = SplashParticleMultiplier * emitParams2;
            Splashparticles.startLifetime = emitParams2 * 0.5f;
            
            var position = new Vector2(xPos[index], yPos[index] - 0.5f);
            Splashparticles.transform.position = position;
            Splashparticles.Emit(numberOfSplashParticles * (int)emitParams2);
        }
    }
    #endregion

    /// <summary>
    /// Adds small ambient disturbances by splashing three neighbouring points at a time with one
    /// shared random force.
    /// </summary>
    void SpanwnDustlets()
    {
        if (_DustLetFrequency <= 0.0f)
            return;
        // Runs only on frames whose count is a multiple of dustletInterval; because it is called
        // from FixedUpdate, it can run several times or not at all within one rendered frame.
        if (Time.frameCount % dustletInterval != 0)
            return;


        // The integer upper bound is exclusive, so colliderIndex + 2 is at most Length - 1 and the
        // three indices stay inside ZippyCollider.
        int colliderIndex = Random.Range(0, ColliderGameObjects.Length - 2);
        // If _DustLetFrequency is below waveSplashZone, every dustlet force is filtered out by
        // Splash.
        float random = Random.Range(-_DustLetFrequency, _DustLetFrequency);
        if (!ZippyCollider[colliderIndex].PlayerInWater)
        {
            Splash(colliderIndex, random, 0, 2, true);
        }
        if (!ZippyCollider[colliderIndex + 1].PlayerInWater)
        {
            Splash(colliderIndex + 1, random, 0, 2, true);
        }
        if (!ZippyCollider[colliderIndex + 2].PlayerInWater)
        {
            Splash(colliderIndex + 2, random, 0, 2, true);
        }
    }

    /// <summary>
    /// Same overwrite rule as Splash, but with a caller-chosen multiplier and no particles.
    /// </summary>
    public void ForceWaterDown(int index, float force, float MultiplyBy)
    {
        if (Mathf.Abs(force) < waveSplashZone)
            return;
        yVelocity[index] = force * MultiplyBy * Random.Range(0.8f, 0.9f);
       
    }

    private void SetupZippyWaterVariables()
    {
        this.WaterExtentions = gameObject.GetComponent<ZippyWaterExtentions>();
        this.meshFilter = gameObject.GetComponent<MeshFilter>();
        this._transform = transform;
        this.meshRenderer = gameObject.GetComponent<MeshRenderer>();
    }

    private void SetCameraOnBottomOfScreen()
    {
        float cameraSize = Camera.main.orthographicSize;
        float padding = 4f;
        // The bottom edge is drawn at position.y - HeightMultiplier, which works out to world y =
        // -(orthographicSize + 4) whatever the water's height, e.g. size 5 puts it at -9.
        HeightMultiplier = cameraSize + transform.position.y + padding;
    }

    private void GenerateZippyMesh()
    {


        SetCameraOnBottomOfScreen();

        this.transformPositionsGivenToTriggers = new List<Transform>();

        if (TriggersInWater == null)
        {
            TriggersInWater = new List<Collider2D>();
        }

        this.LastTopOfGameObject = this._transform.position.y;
        this.LastLeftOfGameObject = this._transform.position.x;

        // Every per-point array has XSize + 1 entries so that both ends of the width get a point;
        // colliders are per column, so there are XSize of them.
        this.XSize = Mathf.RoundToInt(this.Width) * this.detailLevel;
        this.yPosLength = this.XSize + 1;
        this.xPos = new float[this.yPosLength];
        this.yPos = new float[this.yPosLength];
        this.yVelocity = new float[this.yPosLength];
        this.yPos_Acceleration = new float[this.yPosLength];
        this.Verticies = new Vector2[this.yPosLength * 2];
        this.ColliderGameObjects = new GameObject[this.XSize];



        // Iterate through all points to set their default x and y
        for (int i = 0; i < this.yPosLength; i++)
        {
            this.yPos[i] = this._transform.position.y;
            // Points are spaced evenly from the left edge to position.x + Width.
            this.xPos[i] = this._transform.position.x + this.Width * i / this.XSize;
            this.yPos_Acceleration[i] = 0;
            this.yVelocity[i] = 0;

            #region Collider Generation on SelraTro
            // Each column box is centred between two points, covers 90% of the column width, and
            // spans from TopOfZippy down to HeightMultiplier below the surface; e.g. Top -0.1 and
            // height 7 give a box 6.9 tall centred 3.55 below the surface.
            if (i < this.XSize)
            {
                // Make a new GameObject
                this.ColliderGameObjects[i] = new GameObject();
                this.ColliderGameObjects[i].name = "ZippyWater2DCollider";
                this.ColliderGameObjects[i].tag = "WaterTrigger";

                // Put the GameObject on the Water layer, and make child of parent object
                this.ColliderGameObjects[i].layer = 31;
                this.ColliderGameObjects[i].transform.parent = transform;

                // Move ColliderGameObject to correct position
                this.ColliderGameObjects[i].transform.position = new Vector2(this._transform.position.x + this.Width * (i + 0.5f) / this.XSize, this._transform.position.y + this.TopOfZippy - (this.HeightMultiplier + this.TopOfZippy) * 0.5f);

                // Add a script and set the index of this ColliderGameObject equal to this for loop's iterator
                ZippyWater2DCollider ZippyCollider = this.ColliderGameObjects[i].AddComponent<ZippyWater2DCollider>();
                ZippyCollider.colliderId = i;

                // Add a BoxCollider2D
                BoxCollider2D collider = this.ColliderGameObjects[i].AddComponent<BoxCollider2D>();
                ZippyCollider.buoyancyOffset = collider.bounds.size.y;
                collider.isTrigger = true;

                // Scale the size of the box collider accordingly
                collider.size = new Vector2(this.Width / this.XSize * 0.9f, this.HeightMultiplier + this.TopOfZippy);

                // Add a Rigidbody2D, and make it kinematic, since it will move with the splash
                Rigidbody2D ZippyRigidbody = this.ColliderGameObjects[i].AddComponent<Rigidbody2D>();
                ZippyRigidbody.isKinematic = true;

                this.ColliderGameObjects[i].isStatic = true;
            }
            #endregion
        }

        // Set the BoxCollider2D's position and size
        BoxCollider2D boxCollider = this.GetComponent<BoxCollider2D>();
        // The main collider uses the same vertical span as the columns, expressed as a local
        // offset, and covers the full width.
        boxCollider.offset = new Vector2(this.Width * 0.5f, this.TopOfZippy - (this.HeightMultiplier + this.TopOfZippy) * 0.5f);
        boxCollider.size = new Vector2(this.Width, this.HeightMultiplier + this.TopOfZippy);


        // Update Particle system on splash
        PositionParticles();

        // Create mesh
        if (this.mesh == null)
        {
            // The mesh is created once and reused; the UpdateVerts call that follows builds
            // triangles and colors, but Verticies still holds zeros until the first simulation
            // step.
            this.mesh = new Mesh();
        }

        // Update mesh and set Bounds
        UpdateVerts();
        // Needs meshRenderer, which SetupZippyWaterVariables has already cached.
        ScaleMatToLength();

        #region Make Zippy collider referance
        // Built after all column objects exist, so the indices match colliderId.
        if (this.ZippyCollider == null)
        {
            this.ZippyCollider = new ZippyWater2DCollider[this.ColliderGameObjects.Length];
            for (int i = 0; i < this.ZippyCollider.Length; i += 1)
            {
                this.ZippyCollider[i] = this.ColliderGameObjects[i].GetComponent<ZippyWater2DCollider>();
            }
        }
        #endregion

        if (this.AllCollidersAreTriggers)
        {
            ToggleZippyColliderTriggers(false);
        }

        // Called once per Awake, so the list indices 0 to 2 line up with the restore code in
        // OnEnable.
        CacheColliderPositions();
    }

    /// <summary>
    /// Advances the surface by one step: it rebuilds the vertex pairs from the current positions,
    /// follows any movement of the transform, applies spring and damping, spreads waves to
    /// neighbours, then copies velocities to the column scripts.
    /// </summary>
    private void CalculateZippyVerticiePosition()
    {
        int offset = 0;
        for (int i = 0; i < this.yPosLength; i++)
        {
            if (this.LastLeftOfGameObject != this._transform.position.x)
            {
                this.xPos[i] = this._transform.position.x + this.Width * i / this.XSize;
            }
            // i + offset equals 2i, so each point writes a surface vertex and the bottom vertex
            // below it.
            this.Verticies[i + offset] = new Vector2(this.xPos[i], this.yPos[i]);
            this.Verticies[i + offset + 1] = new Vector2(this.xPos[i], this._transform.position.y - this.HeightMultiplier);
            offset++;
        }

        // Follow horizontal movement of the water
        float deltaX = 0;
        // When the transform has moved horizontally, the points are re-laid out from the new left
        // edge and tracked triggers are shifted by the same amount.
        if (this.LastLeftOfGameObject != this._transform.position.x)
        {
            deltaX = this._transform.position.x - this.LastLeftOfGameObject;
            for (int i = 0; i < this.yPosLength; i++)
            {
                this.xPos[i] = this._transform.position.x + this.Width * i / this.XSize;
            }
            for (int i = 0; i < this.transformPositionsGivenToTriggers.Count; i++)
            {
                Transform trigger = this.transformPositionsGivenToTriggers[i];
                Vector2 triggerPosition = trigger.position;
                triggerPosition.x += deltaX;
                trigger.position = triggerPosition;
            }
            this.LastLeftOfGameObject = this._transform.position.x;
        }

        // Follow vertical movement of the water
        float deltaY = 0;
        // LastTopOfGameObject is updated only at the end, so deltaY stays available to the spring
        // loop below.
        if (this.LastTopOfGameObject != this._transform.position.y)
        {
            deltaY = this._transform.position.y - this.LastTopOfGameObject;
            for (int i = 0; i < this.transformPositionsGivenToTriggers.Count; i++)
            {
                Transform trigger = this.transformPositionsGivenToTriggers[i];
                Vector2 triggerPosition = trigger.position;
                triggerPosition.y += deltaY;
                trigger.position = triggerPosition;
            }
        }

        // Points are kept within 90% of HeightMultiplier above or below the rest height.
        float minY = this._transform.position.y - this.HeightMultiplier * 0.9f;
        float maxY = this._transform.position.y + this.HeightMultiplier * 0.9f;

        // Spring physics for every point
        for (int i = 0; i < this.yPosLength; i++)
        {
            // Hooke spring toward the rest height plus damping; e.g. k 0.04, a point 0.5 above
            // rest and velocity 0 give acceleration -0.02, and the position moves by the old
            // velocity before the velocity is updated.
            float force = this.springConstant * (this.yPos[i] - this._transform.position.y + deltaY) + this.yVelocity[i] * this.damping;
            this.yPos_Acceleration[i] = -force;
            this.yPos[i] += this.yVelocity[i];
            this.yVelocity[i] += this.yPos_Acceleration[i];
            // Velocity is clamped before being used again, which limits how fast a point can move
            // in one step.
            this.yVelocity[i] = Mathf.Clamp(this.yVelocity[i], -this.maxVelocity, this.maxVelocity);
            this.yPos[i] += deltaY;
            this.yPos[i] = Mathf.Clamp(this.yPos[i], minY, maxY);
        }

        if (this.leftDeltas == null)
        {
            this.leftDeltas = new float[this.xPos.Length];
        }
        if (this.rightDeltas == null)
        {
            this.rightDeltas = new float[this.xPos.Length];
        }

        // Spread the waves to the neighbouring points
        for (int pass = 0; pass < this.spreadPasses; pass++)
        {
            // yPos does not change during the passes, so each pass adds the same transfer again;
            // 10 passes move ten times as much velocity to the neighbours.
            for (int i = 1; i < this.yPosLength - 1; i++)
            {
                this.leftDeltas[i] = this.spread * (this.yPos[i] - this.yPos[i - 1]);
                this.yVelocity[i - 1] += this.leftDeltas[i];
                this.rightDeltas[i] = this.spread * (this.yPos[i] - this.yPos[i + 1]);
                this.yVelocity[i + 1] += this.rightDeltas[i];
            }
        }
        // Positions are nudged once, using only the deltas from the final pass.
        for (int i = 1; i < this.yPosLength - 1; i++)
        {
            this.yPos[i - 1] += this.leftDeltas[i];
            this.yPos[i + 1] += this.rightDeltas[i];
        }

        // Only the first XSize points have a column, so the last point's velocity is not copied.
        for (int i = 0; i < this.XSize; i++)
        {
            this.ZippyCollider[i].oldForce = this.yVelocity[i];
        }

        this.LastTopOfGameObject = this._transform.position.y;
    }

	/// <summary>
	/// Colors alternate per pair: even (bottom) vertices get NoViz and odd (surface) vertices get
	/// Viz, which matches the reversed order in UpdateVerts.
	/// </summary>
	public void GenerateMeshColors()
	{
		registeredVerts = true;

		// Create a new Color array for the mesh's vertices
		List<Color> colors = new List<Color>();

		// Iterate through all points to change the color
		for (int i = 0; i < this.VerticiesCount * 0.5f; i++)
		{
			//This is the color of the second point
			colors.Add(this.NoViz);

			//This is the color of the first point
			colors.Add(this.Viz);
		}
		// Apply the changes
		this.mesh.colors = colors.ToArray();
	}
	/// <summary>
	/// Turns the box collider on and both polygon colliders off, then restores their offsets, and
	/// the box size, from the snapshot taken in Awake.
	/// </summary>
	private void CacheColgiderOneAndTwo()
	{
		if (col == null || Polycol == null || Polycol2 == null)
		{
			Debug.LogError("We are missing some colliders on water");
			return;
		}


		col.enabled = true;
		Polycol.enabled = false;
		Polycol2.enabled = false;


		col.offset = positions[0].offset;
		col.size = positions[0].size;


		Polycol.offset = positions[1].offset;


		Polycol2.offset =  positions[2].offset;
	}

    /// <summary>
    /// The scroll direction is reversed only when randomKek is true and the control hand is
    /// RightHand; the edit goes to the shared material, so every renderer using it scrolls too.
    /// </summary>
    private void SetMatOffset (bool randomKek)
    {
		if (textureScroll == 0)
			return;
		int i = 1;
		if (randomKek && Logic.NewDataController.Instance.GetControlHand() == ControlHandednessMode.RightHand)
		{
			i = -1;
		}
        // The % 1 keeps the offset between -1 and 1, keeping the sign of the sum.
        Vector2 MatOffset = new Vector2((meshRenderer.sharedMaterial.mainTextureOffset.x + textureScroll * i) % 1, meshRenderer.sharedMaterial.mainTextureOffset.y);
        meshRenderer.sharedMaterial.mainTextureOffset = MatOffset;
    }



    public ZippyWaterExtentions WaterExtentions { get; set; }

    public void OffsetMaterialOnCameraWater (float speed)
    {
        // Unlike SetMatOffset, this has no textureScroll guard and always applies the given speed.
        Vector2 MatOffset = new Vector2((meshRenderer.sharedMaterial.mainTextureOffset.x + speed) % 1, meshRenderer.sharedMaterial.mainTextureOffset.y);
        meshRenderer.sharedMaterial.mainTextureOffset = MatOffset;
    }
}
