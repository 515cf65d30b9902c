/*
 * Switches the scene between two build setups around a UI reload. BeforeRelodaUI drops the top
 * camera's depth, and each AfterReloadUI variant raises it back, sets the TestData flags, builds
 * the card instances, turns off multi-touch and adds the dunk fire and click particle objects to
 * the UI.
 */
using UnityEngine;

public class BuildAPKPreparation : MonoBehaviour {

	public Camera TopCamera;

	public TestData testdate;

	public BuildCards build;

	public GameObject UI;

	public GameObject DunkFire;

	public GameObject ClickParticle;

	public void BeforeRelodaUI()
	{
		TopCamera.depth = 2.0f;
	}

	public void AfterReloadUI()
	{
		// Depth 10 draws this camera after cameras with lower depth, including the 2 set before
		// the reload.
		TopCamera.depth = 10.0f;

		testdate.IsResetCareerData = false;
		testdate.IsResetMissionData = false;
		testdate.IsGetAllThings = false;
		testdate.IsGet00Things = false;
		testdate.CloseNewTeach = false;
		testdate.OpenMusic = false;
		testdate.Computer = false;
		testdate.PerfectShoot = false;
		testdate.IsFree = false;

		build.CreateCardsInstance ();
		UI.FindChild ("Camera").GetComponent<UICamera> ().allowMultiTouch = false;

		GameObject go = UI.GetComponentInChildren<Game> ().gameObject;
		// Each effect is created only when SelfUIManager has none, so repeated calls reuse the
		// first copy; it is parented under the Game object's Firebg or DunkLimitMove child.
		if (UI.GetComponent<SelfUIManager>().DunkFire == null) {
			GameObject df = Instantiate (DunkFire) as GameObject;
			UI.GetComponent<SelfUIManager>().DunkFire = df;
			df.transform.parent = go.FindChild ("Firebg").transform;
			df.transform.localPosition = new Vector3(-5.5f,-21f,0f);
			df.transform.eulerAngles = new Vector3(-90f,0f,0f);
			df.transform.localScale = Vector3.one;
			}
		if (UI.GetComponent<SelfUIManager>().ClickParticle == null) {
			GameObject cp = Instantiate (ClickParticle) as GameObject;
			UI.GetComponent<SelfUIManager>().ClickParticle = cp;
			cp.transform.parent = go.FindChild ("DunkLimitMove").transform;
			// The click particle gets (1,1,1) for its local position, rotation and scale.
			cp.transform.localPosition = Vector3.one;
			cp.transform.eulerAngles = Vector3.one;
			cp.transform.localScale = Vector3.one;
		}
	}

	public void AfterReloadUI2()
	{
		TopCamera.depth = 10.0f;
		
		testdate.IsResetCareerData = false;
		testdate.IsResetMissionData = false;
		testdate.IsGetAllThings = false;
		testdate.IsGet00Things = false;
		// This differs from AfterReloadUI only in turning CloseNewTeach and Computer on; with
		// Computer on, AndroidJavaManager.Purchase reports success locally whenever __UnityHandler
		// exists.
		testdate.CloseNewTeach = true;
		testdate.OpenMusic = false;
		testdate.Computer = true;
		testdate.PerfectShoot = false;
		testdate.IsFree = false;
		
		build.CreateCardsInstance ();
		UI.FindChild ("Camera").GetComponent<UICamera> ().allowMultiTouch = false;
		
		GameObject go = UI.GetComponentInChildren<Game> ().gameObject;
		if (UI.GetComponent<SelfUIManager>().DunkFire == null) {
			GameObject df = Instantiate (DunkFire) as GameObject;
			UI.GetComponent<SelfUIManager>().DunkFire = df;
			df.transform.parent = go.FindChild ("Firebg").transform;
			df.transform.localPosition = new Vector3(-5.5f,-21f,0f);
			df.transform.eulerAngles = new Vector3(-90f,0f,0f);
			df.transform.localScale = Vector3.one;
		}
		if (UI.GetComponent<SelfUIManager>().ClickParticle == null) {
			GameObject cp = Instantiate (ClickParticle) as GameObject;
			UI.GetComponent<SelfUIManager>().ClickParticle = cp;
			cp.transform.parent = go.FindChild ("DunkLimitMove").transform;
			cp.transform.localPosition = Vector3.one;
			cp.transform.eulerAngles = Vector3.one;
			cp.transform.localScale = Vector3.one;
		}
	}
}
