/*
 * Holds a cannon's placement and launch speeds. It reads them from and writes them back to
 * serializable CannonData records, and derives the bullet's launch velocity from the body's
 * rotation. Update redraws the trajectory prediction from the muzzle about every 0.01 s. Fire
 * spawns the bullet at the muzzle with the same velocity, so the drawn arc and the shot agree.
 * Awake links this component into the Cannon on CannonBody, which calls Fire and recolours
 * Trajectory.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Groups one level's cannon records under the level's id.
/// </summary>
[System.Serializable]
public class CannonDataFile
{
    public string levelId;
    public CannonData[] cannons;
}

/// <summary>
/// A cannon's placement and shot, as stored for a level.
/// </summary>
[System.Serializable]
public class CannonData
{
    public int id;
    public string name;
    public float v0x;
    public float v0y;
    public TargetAreaData targetAreaData;
    public Vector3 position;
    public Quaternion rotation;
    /// <summary>
    /// These three strings hold enum member names; SetProperties parses them with Enum.Parse, which
    /// throws on a name that does not match, and UpdateCannonData writes them with ToString.
    /// </summary>
    public string cartesianLocation;
    public string worldLocation;
    public string lookDirection;
}

public class CannonBase : MonoBehaviour
{
    [Header("Cannon prefab parts")]
    [Tooltip("The Cannon's prefab")]
    public GameObject CannonPrefab;

    [Tooltip("Inside the cannon's prefab, this is the cannons body, whose Y and Z rotation's may change")]
    public Transform CannonBody;

    [Tooltip("Inside the prefab > body, the transform's position from where the bullet will be shot")]
    public Transform Muzzle;

    public CannonData CannonData { get; private set; }
    public SpriteRenderer SpriteRenderer;
    public TrajectoryPredictor Trajectory;

    [Header("Cannon properties")]
    public int Id;
    public float V0x;
    public float V0y;
    public CartesianLocation CartesianLocation;
    public WorldLocation WorldLocation;
    public LookDirection LookDirection;
    public GameObject TargetArea;

    private float trajectoryTimer;
    private Vector2 bulletVelocity;
    private float trajectoryRefreshTime = 0.01f;
    private string _cannonballPath = "Prefabs/Gameplay/Bullet/PFAB_Bullet_DamageAmmo";

    /// <summary>
    /// Copies the record field by field into a new CannonData, so reassigning fields on the passed
    /// object later does not change this cannon; the targetAreaData object itself is shared. The
    /// body is placed at a fixed local x offset of -0.3.
    /// </summary>
    public void SetProperties(CannonData data)
    {
        CannonData = new CannonData()
        {
            id = data.id,
            name = data.name,
            v0x = data.v0x,
            v0y = data.v0y,
            targetAreaData = data.targetAreaData,
            position = data.position,
            rotation = data.rotation,
            cartesianLocation = data.cartesianLocation,
            worldLocation = data.worldLocation,
            lookDirection = data.lookDirection
        };

        gameObject.name = data.name;
        transform.position = CannonData.position;
        CannonBody.localPosition = new Vector3(-0.3f, 0f, 0f);
        CannonBody.rotation = CannonData.rotation;
        V0x = data.v0x;
        V0y = data.v0y;

        CartesianLocation = (CartesianLocation)System.Enum.Parse(typeof(CartesianLocation), data.cartesianLocation);
        WorldLocation = (WorldLocation)System.Enum.Parse(typeof(WorldLocation), data.worldLocation);
        LookDirection = (LookDirection)System.Enum.Parse(typeof(LookDirection), data.lookDirection);

        // The target area is matched by Id among the TargetArea objects loaded at this point; with
        // no match TargetArea is null, and the cannon still aims and fires by its velocities.
        var target = FindObjectsOfType<TargetArea>().FirstOrDefault(t => t.Id == CannonData.targetAreaData.id);
        TargetArea = target != null ? target.gameObject : null;

        if (TargetArea == null)
        {
            Debug.LogWarning("[Cannon] WARNING: No target area defined for " + gameObject.name);
        }
    }

    /// <summary>
    /// Rebuilds CannonData from the live transform, velocities and target area. It needs TargetArea
    /// to be set.
    /// </summary>
    public void UpdateCannonData()
    {
        int targetAreaId = TargetArea.GetComponent<TargetArea>().Id;
        Vector3 targetAreaPos = TargetArea.transform.localPosition;
        string targetAreaName = TargetArea.name;

        var targetAreaData = new TargetAreaData()
        {
            id = targetAreaId,
            name = targetAreaName,
            position = targetAreaPos
        };

        CannonData = new CannonData()
        {
            id = Id,
            targetAreaData = targetAreaData,
            name = gameObject.name,
            position = transform.position,
            rotation = CannonBody.rotation,
            v0x = V0x,
            v0y = V0y,
            cartesianLocation = CartesianLocation.ToString(),
            worldLocation = WorldLocation.ToString(),
            lookDirection = LookDirection.ToString()
        };
    }

    /// <summary>
    /// The placement sprite shows only outside play mode. The Cannon on the body gets this
    /// component as its CannonBase before any Start runs.
    /// </summary>
    private void Awake()
    {
        ToggleRenderer();
        Trajectory = CannonPrefab.GetComponent<TrajectoryPredictor>();
        CannonBody.GetComponent<Cannon>().CannonBase = this;
    }

    private void ToggleRenderer()
    {
        if (SpriteRenderer == null) return;
        SpriteRenderer.enabled = !Application.isPlaying;
    }

    /// <summary>
    /// Redraws once the timer passes 0.01 s, which at 60 fps means every frame.
    /// </summary>
    private void Update()
    {
        trajectoryTimer += Time.deltaTime;

        if (trajectoryTimer > trajectoryRefreshTime)
        {
            ShowTrajectoryPredictor();
            trajectoryTimer = 0f;
        }
    }

    public void Fire(GameObject bullet)
    {
        var instantiatedBullet = Instantiate(bullet, Muzzle.position, CannonBody.transform.rotation);
        var bulletBase = instantiatedBullet.GetComponent<BulletBase>();
        bulletBase.FireBullet(GetBulletForce().InitialVelocity);
    }

    public void ShowTrajectoryPredictor()
    {
        bulletVelocity = GetBulletForce().InitialVelocity;
        Trajectory.Predict2D(Muzzle.position, bulletVelocity, Physics2D.gravity, 0);
    }

    /// <summary>
    /// forward is -1 when the body's local y angle is within 179–181°, flipping the horizontal
    /// speed. x = cos(z)·V0x·forward and y = sin(z)·V0y. For example, z = 30°, V0x = 10, V0y = 12
    /// and forward 1 give (8.66, 6). A z of 330° gives a negative sin, so the shot goes downward.
    /// </summary>
    private BulletLaunchData GetBulletForce()
    {
        int forward = CannonBody.transform.localEulerAngles.y >= 179 && CannonBody.transform.localEulerAngles.y <= 181 ? -1 : 1;
        float gravity = Physics2D.gravity.y;
        // Without a target area both distances are 0; they feed only the unused time.
        float horizontalDistance = TargetArea != null ? System.Math.Abs(transform.position.x - this.TargetArea.transform.position.x) : 0f;
        float verticalDistance = TargetArea != null ? Mathf.Abs(transform.position.y - this.TargetArea.transform.position.y) : 0f;
        float v0y = 0f;
        float time = (Mathf.Sqrt(-2 * v0y / gravity) + Mathf.Sqrt(2 * -(verticalDistance - v0y) / gravity));
        Vector2 horizontalVelocity = new Vector2(Mathf.Cos(CannonBody.localEulerAngles.z * Mathf.Deg2Rad) * (V0x * forward), 0);
        Vector2 verticalVelocity = new Vector2(0, Mathf.Sin(CannonBody.localEulerAngles.z * Mathf.Deg2Rad) * V0y);

        return new BulletLaunchData(new Vector2(horizontalVelocity.x, verticalVelocity.y), time);
    }

    private float GetXAxisModifier()
    {
        float cannonY = CannonBody.transform.right.y;

        if (cannonY >= 0f && cannonY <= 0.2f)
        {
            return 0.865f;
        }
        else if (cannonY > 0.2f)
        {
            return 0.85f;
        }
        else if (cannonY < 0 && cannonY >= -0.4f)
        {
            return 0.875f;
        }
        else
        {
            return 0.785f;
        }
    }
}
