/*
 * Test driver that binds twenty-one UIButton clicks to animations on one SkeletonGraphic: three
 * idle, three run and fifteen die buttons. Start installs one handler per button, and each handler
 * clears every animation track and then plays a single looping animation on track 0, so only the
 * most recently clicked animation is shown. Update does no work.
 */
using UnityEngine;
using Spine.Unity;
public class SpineTest : MonoBehaviour {
	/// <summary>
	/// Button fields map directly to animation names: idleBtn_2 plays act_idle_2_01, and
	/// dieBtn&lt;group&gt;_&lt;n&gt; plays act_die_&lt;group&gt;_0&lt;n&gt;, so dieBtn2_4 plays
	/// act_die_2_04.
	/// </summary>
	public UIButton idleBtn_1;
	public UIButton idleBtn_2;
	public UIButton idleBtn_3;
	public UIButton runBtn_1;
	public UIButton runBtn_2;
	public UIButton runBtn_3;
	public UIButton dieBtn1_1;
	public UIButton dieBtn1_2;
	public UIButton dieBtn1_3;
	public UIButton dieBtn1_4;
	public UIButton dieBtn1_5;
	public UIButton dieBtn2_1;
	public UIButton dieBtn2_2;
	public UIButton dieBtn2_3;
	public UIButton dieBtn2_4;
	public UIButton dieBtn2_5;
	public UIButton dieBtn3_1;
	public UIButton dieBtn3_2;
	public UIButton dieBtn3_3;
	public UIButton dieBtn3_4;
	public UIButton dieBtn3_5;

	
	/// <summary>
	/// Read only inside the click handlers, so an unassigned model fails when a button is clicked
	/// rather than in Start.
	/// </summary>
	public SkeletonGraphic model;

	/// <summary>
	/// Every button field must be assigned in the inspector; a null one throws in Start and leaves
	/// the handlers after it unset. Assigning onClick with = replaces any handler the button
	/// already had.
	/// </summary>
	void Start()
	{
		idleBtn_1.onClick = delegate(GameObject go)  {
			// Clearing first stops anything on other tracks, so a previous animation cannot keep
			// playing alongside the new one.
			model.AnimationState.ClearTracks();
			// The third argument true loops the animation until another click replaces it.
			model.AnimationState.SetAnimation(0,"act_idle_1_01",true);

		};
		idleBtn_2.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_idle_2_01",true);

		};
		idleBtn_3.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_idle_3_01",true);
		};
		runBtn_1.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_run_1_01",true);

		};
		runBtn_2.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_run_2_01",true);

		};
		runBtn_3.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_run_3_01",true);
		};
		dieBtn1_1.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			// Death animations are looped too, so each one restarts after it finishes.
			model.AnimationState.SetAnimation(0,"act_die_1_01",true);

		};
		dieBtn1_2.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_die_1_02",true);

		};
		dieBtn1_3.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_die_1_03",true);
		};
		dieBtn1_4.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_die_1_04",true);
			
		};
		dieBtn1_5.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_die_1_05",true);
			
		};
		dieBtn2_1.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_die_2_01",true);
		};
		
		dieBtn2_2.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_die_2_02",true);
			
		};
		dieBtn2_3.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_die_2_03",true);
		};
		dieBtn2_4.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_die_2_04",true);
			
		};
		dieBtn2_5.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_die_2_05",true);
			
		};
		dieBtn3_1.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_die_3_01",true);
		};
		
		dieBtn3_2.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_die_3_02",true);
			
		};
		dieBtn3_3.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_die_3_03",true);
		};
		dieBtn3_4.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_die_3_04",true);
			
		};
		dieBtn3_5.onClick = delegate(GameObject go)  {
			model.AnimationState.ClearTracks();
			model.AnimationState.SetAnimation(0,"act_die_3_05",true);
			
		};
	}
	
	/// <summary>
	/// Nothing runs per frame; animations change only through the handlers set in Start.
	/// </summary>
	void Update()
	{
	}
}
