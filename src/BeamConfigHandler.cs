/*
 * Singleton holding the shared beam material that Beam falls back on.
 */
using UnityEngine;

public class BeamConfigHandler : Singleton<BeamConfigHandler> {

	public Material beamMaterial;

}
