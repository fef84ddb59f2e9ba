/// <summary>
/// Beam.cs
/// 
/// Handles the drawing and the functionnality (collide with other objects) on the beams.
/// </summary>

using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using Vectrosity;

public class Beam : MonoBehaviour {

	#region Attributes

	/// <summary>
	/// Static, so it switches the diagnostic QUATATRA logging for every Beam at once.
	/// </summary>
	private static bool DEBUG = false;

	public Material beamMaterial;

	/// <summary>
	/// Ends of the beam, set by LoadBeam; their positions are read every frame, so moving them
	/// moves the beam.
	/// </summary>
	public Transform enter;
	public Transform exit;
	
	VectorLine beam;

	/// <summary>
	/// Polyline rebuilt each frame by UpdateBeam; colors gives the color of the segment starting at
	/// each point, so a transparent entry hides a jump such as a portal crossing.
	/// </summary>
	private List<Vector3> points =  new List<Vector3> ();
	private List<Color> colors = new List<Color> ();

	/// <summary>
	/// Vector3.forward marks that nothing has deflected the beam yet; otherwise this holds the
	/// first mirror, portal or divider impact of the current frame.
	/// </summary>
	private Vector3 beamDeviationPoint = Vector3.forward;

	#region Node

	/// <summary>
	/// Nodes crossed in this frame and in the previous one, with one entry per crossing, so
	/// CheckNodes can compare counts.
	/// </summary>
	private List<Node> actualNodes = new List<Node>();
	private List<Node> previousNodes = new List<Node>();

	/// <summary>
	/// Each flag lets a Beam request its achievement unlock at most once.
	/// </summary>
	bool firstMir = true, firstPor = true, firstDiv = true;

	bool unlockInfinitySuccess = true;

	List<Node> nodesDones = new List<Node>();
	/// <summary>
	/// Static target of the sameNode predicate, meaningful only during a CheckNodes call.
	/// </summary>
	static Node nodeSelected;

	#endregion

	#region Iteration

	/// <summary>
	/// Counts IterateBeam calls in the current frame, divider branches included; UpdateBeam resets
	/// it.
	/// </summary>
	int iterations = 0;

	/// <summary>
	/// Line width as a fraction of screen height: on a screen 720 pixels high the beam is 21 pixels
	/// wide.
	/// </summary>
	static float beamWidth = 0.029166667f;
	static int maxBeamIterations = 23;
	
	#endregion

	#endregion

	#region Initialisation

	/// <summary>
	/// Falls back to the shared material from BeamConfigHandler when none was assigned.
	/// </summary>
	void Awake () {
		if(beamMaterial == null)
		{
			beamMaterial = Singleton<BeamConfigHandler>.Instance.beamMaterial;
		}
	}

	void Start () {

		// Setting the points of the beam
		beam = new VectorLine ("Beam_" + enter.name + "-" + exit.name,
		                       new Vector3[] { enter.position, exit.position },
		                       beamMaterial,
		                       Screen.height * beamWidth,
		                       LineType.Continuous,
		                       Joins.Fill);

		beam.SetColor (new Color(1,0,0,1));
		beam.Draw3D ();

	}

	#endregion

	#region RayCast

	void Update () {
		
		// OnDisable destroys the line and Start runs only once, so a beam enabled again draws a new one.
		if (beam == null)
			Start ();

		// Updatint the points of the beam (enter and exit can move)
		beam.points3 = new Vector3[] { enter.position - Vector3.back, exit.position - Vector3.back};

		UpdateBeam ();

		beam.Draw3D ();
	}

	/// <summary>
	/// Rebuilds the whole path each frame. It swaps the node lists and traces from enter toward
	/// exit in the z = 0 plane, then appends the closing segments and pushes points and colors to
	/// the line. Finally it notifies nodes whose crossing count changed.
	/// </summary>
	void UpdateBeam () {

		beamDeviationPoint = Vector3.forward;

		// The old list is kept by reference and a new one is started, so CheckNodes can compare
		// both without copying.
		previousNodes = actualNodes;
		actualNodes = new List<Node> ();
		if(DEBUG)
			QUATATRA.Log ("Swap : " + previousNodes.Count + " - " + actualNodes.Count);

		points.Clear ();
		colors.Clear ();
		Vector3 posEnter = enter.position;
		Vector3 posExit = exit.position;
		posEnter.z = 0;
		posExit.z = 0;
		
		points.Add (posEnter);
		colors.Add (Color.red);

		// Vector3.Angle only gives 0 to 180 degrees, so a downward target is mirrored: an exit
		// straight below enter gives 90, then 270.
		float angle = Vector3.Angle(Vector3.right, exit.position - enter.position);
		if(exit.position.y < enter.position.y)
			angle = 360 - angle;

		enter.GetComponent<LaserNode>().UpdateBeamDirection(new Vector3(0,0,angle));

		Ray ray = new Ray (posEnter, posExit - posEnter);
		
		if(DEBUG)
			QUATATRA.Log ("Begin iterrations");
		iterations = 0;
		IterateBeam(ray, Vector3.Distance(posEnter, posExit));

		if(DEBUG)
			QUATATRA.Log("End Iteration - Sizes final : " + points.Count + " - " + colors.Count );

		// After a deflected path, an invisible segment jumps back to the first deflection point,
		// and a faint red one at alpha 0.15 runs from there to exit. A straight beam simply ends
		// at exit.
		if (beamDeviationPoint != Vector3.forward) {
			colors.Add (new Color (0, 0, 0, 0));
			points.Add (beamDeviationPoint);
			colors.Add (new Color (1, 0, 0, 0.15f));
		}
		points.Add (posExit);
		beam.Resize (points.ToArray ());
		if(DEBUG)
			QUATATRA.Log("Sizes final : " + points.Count + " - " + colors.Count);
		beam.SetColors(colors.ToArray ());

		CheckNodes ();
	}

	/// <summary>
	/// Casts one ray and walks its hits nearest first, recording the nodes passed. It stops at the
	/// first mirror, portal or divider and recurses from there along the new direction with a fixed
	/// length of 5. Nodes beyond that blocker are not recorded for this ray.
	/// </summary>
	void IterateBeam (Ray beam, float maxDistance) {
		if(DEBUG)
			QUATATRA.Log ("New iteration");
		// Past the cap, the last segment fades to alpha 0.2 and ends at the first collider or at
		// maxDistance, and the infinity success is requested once per Beam.
		if (++iterations > maxBeamIterations) {
			// We have to stop now !
			Color c = colors [colors.Count - 1];
			c.a = 0.2f;
			colors [colors.Count - 1] = c;

			RaycastHit hitInfo;

			if (Physics.Raycast (beam, out hitInfo, maxDistance)) {
				points.Add (hitInfo.point);
			} else {
				points.Add(beam.GetPoint(maxDistance));
			}

			if(unlockInfinitySuccess)
			{
				Singleton<SocialHandler>.Instance.UnlockSuccess(Singleton<SocialHandler>.Instance.infinity);
				unlockInfinitySuccess = false;
			}

			return;
		}
		// Hits are sorted because RaycastAll returns them in no guaranteed order.
		RaycastHit[] allRayCastHits = SortRaycastHits(beam, Physics.RaycastAll(beam, maxDistance));
		RaycastHit rayCastHit;
		bool hit = false;
		bool iterate = false;
		Vector3 nextDirection = Vector3.zero;
		Vector3 impactPoint = Vector3.forward;

		for (int i = 0; i < allRayCastHits.Length; i++) {
			rayCastHit = allRayCastHits [i];
			string tag = rayCastHit.collider.tag;
			if(DEBUG)
				QUATATRA.Log ("Loop : " + i);
			if (tag == "Node") {
				if(DEBUG)
					QUATATRA.Log("Node hit");
				OnNodeHit (rayCastHit.collider.GetComponent<Node> ());
				
			}  else if (tag == "Mirror") {
				if(DEBUG)
				{
					QUATATRA.Log ("Mirror hit");
					QUATATRA.Log (rayCastHit.collider.name);
				}

				if(firstMir)
				{
					Singleton<SocialHandler>.Instance.UnlockSuccess(Singleton<SocialHandler>.Instance.firstMirrorKey);
					firstMir = false;
				}
				
				
				impactPoint = rayCastHit.point;
				points.Add (impactPoint);

				if (beamDeviationPoint == Vector3.forward) {
					beamDeviationPoint = impactPoint;
				}
				
				// A zero direction ends the beam at the mirror; hit then suppresses the trailing
				// segment added after the loop.
				nextDirection = rayCastHit.collider
					.GetComponent<MirrorScript> ()
						.OnBeamHit (ref rayCastHit, ref beam);


				// Is it a movable mirror ?
				if (nextDirection != Vector3.zero) {

					iterate = true;

					colors.Add (Color.red);
				} else {
					hit = true;

				}
				
				break;
			} else if (tag == "Portal") {
				if(DEBUG)
				{
					QUATATRA.Log ("Portal hit");
					QUATATRA.Log (rayCastHit.collider.name);
				}
				
				if(firstPor)
				{
					Singleton<SocialHandler>.Instance.UnlockSuccess(Singleton<SocialHandler>.Instance.firstPortalKey);
					firstPor = false;
				}


				Portal p = rayCastHit.collider.GetComponent<Portal> ();

				// Rotation between the two portals, taken from the difference of their local Euler
				// angles; it turns both the offset from the portal center and the beam direction.
				Quaternion q = Quaternion.Euler(p.connectedPortal.transform.localRotation.eulerAngles - p.transform.localRotation.eulerAngles); 

				impactPoint = rayCastHit.point;
				points.Add (impactPoint);
				
				if (beamDeviationPoint == Vector3.forward) {
					beamDeviationPoint = impactPoint;
				}
				
				colors.Add (new Color (0, 0, 0, 0));

				Vector3 dif = impactPoint - p.transform.position;
				// Example with q a 180-degree turn about z: a hit 0.2 right of this portal's
				// center gives q * dif = (-0.2, 0, 0). The beam then leaves 0.2 right of the
				// connected portal's position, and direction (1, 0, 0) becomes (-1, 0, 0).
				impactPoint = p.getPosition () - q * dif;
				// Draw the beam !!

				
				points.Add (impactPoint);
				colors.Add (Color.red);
				
				
				iterate = true;
				

				
				nextDirection = q * beam.direction;
				
				
				break;
			}
			else if (tag == "Divider") {
				
				if(firstDiv)
				{
					Singleton<SocialHandler>.Instance.UnlockSuccess(Singleton<SocialHandler>.Instance.firstDividerKey);
					firstDiv = false;
				}

				impactPoint = rayCastHit.point;
				points.Add (impactPoint);
				
				DividerScript d = rayCastHit.collider.GetComponent<DividerScript> ();
				
				
				iterate = true;
				
				if (beamDeviationPoint == Vector3.forward) {
					beamDeviationPoint = impactPoint;
				}
				
				// Dividing
				
				Vector3 normal1 = Vector3.zero, normal2 = Vector3.zero;
				Vector3 n1 = Vector3.zero, n2 = Vector3.zero;

				Vector3 worldNormal = Vector3.zero;
				// Takes the first two world-space divider normals that differ from the struck
				// face's normal, together with their matching emission points.
				for(int j = 0; j < d.normals.Count; j++)
				{
					worldNormal = d.transform.rotation * d.normals[j];
					
					if (worldNormal != rayCastHit.normal) {
						if (normal1 == Vector3.zero) {
							normal1 = worldNormal;
							n1 = d.normalPoints[j].position;
						} else {
							normal2 = worldNormal;
							n2 = d.normalPoints[j].position;
							break;
						}
					}
				}
				
				// Invisible jump to the first emission point, then a side branch along normal1
				// that shares the iteration counter. Transparent colors then hide the way back to
				// the impact and over to the second emission point, where the main path continues
				// along normal2.
				colors.Add (Color.red * 0);
				points.Add (n1);
				colors.Add (Color.red);
				// z is cleared so the ray stays in the play plane.
				n1.z = 0;
				IterateBeam (new Ray (n1, normal1), 5);
				
				colors.Add (Color.red *0);
				points.Add (impactPoint);
				colors.Add (Color.red *0);
				points.Add (n2);
				colors.Add (Color.red);
				nextDirection = normal2;
				
				n2.z = 0;
				impactPoint = n2;
				
				break;
				
			} 

			
		}
		
		// With no blocker, a deflected path is extended to its full ray length; a straight path
		// adds nothing here because UpdateBeam appends exit.
		if (iterate) {
			IterateBeam (new Ray (impactPoint, nextDirection), 5f);
		} else if(!hit && beamDeviationPoint != Vector3.forward) {
			points.Add (beam.GetPoint (maxDistance));
		}
		
	}

	void OnNodeHit (Node n) {
		if(DEBUG)
			QUATATRA.Log ("Node hit");
		// A node crossed twice in one frame is added twice.
		actualNodes.Add (n);
	}
	#endregion

	#region Functions

	void OnDisable () {
		VectorLine.Destroy (ref beam);
	}
	
	void OnMirrorHit (MirrorScript m, ref RaycastHit hit, ref Ray ray, ref Vector3 nextDirection, ref Vector3 impactPoint) {
		nextDirection = m.OnBeamHit (ref hit, ref ray);
	}

	/// <summary>
	/// Insertion sort by squared distance from the ray origin; hits at equal distance keep their
	/// original order, since only a strictly closer hit is inserted before another.
	/// </summary>
	RaycastHit[] SortRaycastHits (Ray r, RaycastHit[] unsortedHits) {
		List<RaycastHit> hits = new List<RaycastHit>();
		for (int i = 0; i < unsortedHits.Length; i++) {
			bool hasNotBeenInsert = true;
			for (int j = 0; j < hits.Count; j++) {
				if((unsortedHits[i].point - r.origin).sqrMagnitude < (hits[j].point - r.origin).sqrMagnitude)
				{
					hits.Insert(j, unsortedHits[i]);
					hasNotBeenInsert = false;
					break;
				}
			}
			if(hasNotBeenInsert)
				hits.Add(unsortedHits[i]);
		}

		if (DEBUG) {
			QUATATRA.Log ("--- RHS --- ");
			foreach (RaycastHit hit in hits) {
				QUATATRA.Log("RH : " + hit.collider.name);
			}
		}
		return hits.ToArray();
	}

	#region Node Detection

	/// <summary>
	/// For each distinct node, the change in crossing count since the previous frame becomes that
	/// many OnBeamHit or OnBeamGone calls. A node crossed twice now and once before gets one
	/// OnBeamHit; one crossed once before and now missed gets one OnBeamGone.
	/// </summary>
	void CheckNodes () {

		int lenActual = actualNodes.Count;
		int lenPrevious = previousNodes.Count;

		if(DEBUG)
			QUATATRA.LogValues(new object[]{"TAB : ", actualNodes, previousNodes});

		// nodesDones keeps a node that is in both lists from being handled twice.
		nodesDones.Clear();
		
		for (int i = 0; i < lenActual; i++) {
			if(!nodesDones.Contains (actualNodes[i]))
			{
				nodesDones.Add(actualNodes[i]);
				nodeSelected = actualNodes[i];
				
				int dif = actualNodes.FindAll(sameNode).Count - previousNodes.FindAll(sameNode).Count;

				if(DEBUG)
					QUATATRA.LogValues(new object[]{"D ", actualNodes.FindAll(sameNode).Count, previousNodes.FindAll(sameNode).Count});

				for(int j = 0; j < dif; j++)
				{
					nodeSelected.OnBeamHit();
				}
				for(int j = 0; j > dif; j--)
				{
					nodeSelected.OnBeamGone();
				}
			}

		}
		
		// This pass only reaches nodes the beam no longer crosses at all, so their difference is
		// negative.
		for (int i = 0; i < lenPrevious; i++) {
			if(!nodesDones.Contains (previousNodes[i]))
			{
				nodesDones.Add(previousNodes[i]);
				nodeSelected = previousNodes[i];
				
				int dif = actualNodes.FindAll(sameNode).Count - previousNodes.FindAll(sameNode).Count;

				if(DEBUG)
					QUATATRA.LogValues(new object[]{"D ", actualNodes.FindAll(sameNode).Count, previousNodes.FindAll(sameNode).Count});

				for(int j = 0; j < dif; j++)
				{
					nodeSelected.OnBeamHit();
				}
				for(int j = 0; j > dif; j--)
				{
					nodeSelected.OnBeamGone();
				}
			}
		}
	}

	bool sameNode (Node n) {
		return n == nodeSelected;
	}

	#endregion

	#region Utils

	/// <summary>
	/// Reparents under the level's LaserBeams object with unit scale. When a node is linked to
	/// itself, exit becomes the first child of its beamDirection, so the beam points along the
	/// node's own direction.
	/// </summary>
	public void LoadBeam (LaserNode enter, LaserNode exit) {
		transform.parent = Singleton<LevelUtils>.Instance.levelParent.FindChild ("LaserBeams");
		transform.localScale = Vector3.one;

		this.enter = enter.transform;
		
		if(enter == exit)
		{
			this.exit = exit.beamDirection.transform.GetChild(0);
		}
		else
		{
			this.exit = exit.transform;
		}
	}

	/// <summary>
	/// Same reparenting as LoadBeam, leaving the ends unchanged.
	/// </summary>
	public void ResetBeam () {
		transform.parent = Singleton<LevelUtils>.Instance.levelParent.FindChild ("LaserBeams");
		transform.localScale = Vector3.one;
	}

	#endregion
	
	#endregion
}
