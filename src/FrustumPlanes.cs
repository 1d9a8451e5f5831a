/*
 * Keeps six planes bounding the attached camera's view frustum, rebuilt in LateUpdate only when
 * the field of view, aspect, clip distances, or the camera's position or axes change.
 * SetCamInternals must run before SetCamDef, because it clears the first-computation flag to force
 * a rebuild. The planes are allocated in Start and are null until then; each normal points into
 * the frustum.
 */
using UnityEngine;

public class FrustumPlanes : MonoBehaviour 
{
	private enum PlaneType 
	{
		Top = 0,
		Bottom = 1,
		Left = 2,
		Right = 3,
		Nearp = 4,
		Farp = 5
	};
		
	private Camera cameraComponent;
		
	[HideInInspector]
	public	Plane[]	planes;
	
	private Vector3 ntl, ntr, nbl, nbr, ftl, ftr, fbl, fbr;
	
	private float nearD, farD, ratio;
	private float angle, tang;
	private float nw, nh;
	
	private Vector3 lastComputedP;
	private Vector3 lastComputedForward;
	private Vector3 lastComputedUp;
	private Vector3 lastComputedRight;
	private bool didFirstComputation = false;
	
	//Initialize the frustum
	private void Start() {
		cameraComponent = GetComponent<Camera>();
		planes = new Plane[6];
		
		//Call the lateUpdate right here to triger it instead of waiting for the next frame
		LateUpdate();
	}
	
	private void LateUpdate()
	{
		if(cameraComponent) 
		{
			this.SetCamInternals(cameraComponent.fov, cameraComponent.aspect, cameraComponent.near, cameraComponent.far);
			this.SetCamDef(cameraComponent.transform.position, cameraComponent.transform.forward, cameraComponent.transform.up, cameraComponent.transform.right);
		}
	}
	
	void SetCamInternals(float fov, float aspectRatio, float near, float far) 
	{		
		// The near-plane half sizes are recomputed only when fov, aspect or a clip distance
		// changes, and SetCamDef then rebuilds the planes.
		if(!didFirstComputation || 
			!Mathf.Approximately(fov, angle) ||
			!Mathf.Approximately(aspectRatio, ratio) ||
			!Mathf.Approximately(near, nearD) ||
			!Mathf.Approximately(far, farD)) 
		{
			angle = fov;
			ratio = aspectRatio;
			nearD = near;
			farD = far;
			// Example: fov 60 and near 0.3 give tang about 0.577 and nh about 0.173, and with
			// aspect 16/9 nw is about 0.308, the near plane's half height and half width.
			tang = Mathf.Tan(Mathf.Deg2Rad * angle * 0.5f);
			nh = nearD * tang;
		    nw = nh * ratio;
			didFirstComputation = false;
		}
		
	}
		
	void SetCamDef(Vector3 p, Vector3 forward, Vector3 up, Vector3 right)
	{
		// Vector3 equality in Unity tolerates tiny differences, so camera motion below that
		// threshold keeps the cached planes.
		if(!didFirstComputation || 
			(p != lastComputedP) ||
			(forward != lastComputedForward) ||
			(up != lastComputedUp) ||
			(right != lastComputedRight)) {
			
			Vector3 nc, fc, X, Y, Z;

			Z = -forward;
			
			Z.Normalize();
			
			X = right;
			Y = up;
	
			nc = p - Z * nearD;
			fc = p - Z * farD;
	
			planes[(int)PlaneType.Nearp].SetNormalAndPosition(-Z, nc);
			planes[(int)PlaneType.Farp ].SetNormalAndPosition(Z,  fc);
			
			Vector3 aux, normal;
	
			// Each side plane passes through the camera position and an edge midpoint of the near
			// rectangle. Its normal is the cross product with the matching camera axis, negated to
			// face inward.
			aux = (nc + Y * nh) - p;
			aux.Normalize();
			
			normal = Vector3.Cross(aux, X);
			
			planes[(int)PlaneType.Top].SetNormalAndPosition(-normal, nc + Y * nh);
	
			aux = (nc - Y * nh) - p;
			aux.Normalize();
			
			normal = Vector3.Cross(X, aux);
			
			planes[(int)PlaneType.Bottom].SetNormalAndPosition(-normal, nc - Y * nh);
	
			aux = (nc - X * nw) - p;
			aux.Normalize();
			normal = Vector3.Cross(aux, Y);
			
			planes[(int)PlaneType.Left].SetNormalAndPosition(-normal, nc - X * nw);
	
			aux = (nc + X * nw) - p;
			aux.Normalize();
			normal = Vector3.Cross(Y, aux);
			
			planes[(int)PlaneType.Right].SetNormalAndPosition(-normal, nc + X * nw);
			didFirstComputation = true;
			
			lastComputedP = p;
			lastComputedForward = forward;
			lastComputedRight = right;
			lastComputedUp = up;
		}
	}
}
