using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Subclass of GUIAnim. Each step override only calls the base version, so every animation plays
/// exactly as GUIAnim defines it. Per-screen behavior belongs in these overrides.
/// </summary>
public class GEAnim : GUIAnim 
{
	public override void Anim_Awake()
	{
		// Keep the base call so GUIAnim's own setup still runs before anything added here.
		base.Anim_Awake();
	}
	
	// Use this for initialization
	public override void Anim_Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{	
	}
	

	
	
	public override void Anim_In_Move() 	
	{
		base.Anim_In_Move();
	}
	
	/// <summary>
	/// Completion hooks like this one are empty, so finishing a step triggers nothing beyond the
	/// base animation. Add reactions to a finished step here.
	/// </summary>
	public override void Anim_In_MoveComplete() 	
	{

	//вызывается в конце анимации (движения)
	}
	

	
	public override void Anim_In_Rotate() 	
	{
		base.Anim_In_Rotate();
	}
	
	public override void Anim_In_RotateComplete() 	
	{
	}
	
		
	public override void Anim_In_Scale() 	
	{
		base.Anim_In_Scale();
		
	}
	
	public override void Anim_In_ScaleComplete() 	
	{

	//вызывается в конце анимации (масштабирования)
	}
	
	public override void Anim_In_Fade() 	
	{
		base.Anim_In_Fade();
		
	}
	
	public override void Anim_In_FadeComplete() 	
	{
	}
	
	public override void Anim_In_AllComplete() 	
	{

	//вызывается в конце всей анимации (все анимации закончились)
	}
	
	
	
	public override void Anim_Out_Move() 	
	{
		base.Anim_Out_Move();
	}
	
	public override void Anim_Out_MoveComplete() 	
	{

	//вызывается в конце анимации (движения)
	}
	
	public override void Anim_Out_Rotate() 	
	{
		base.Anim_Out_Rotate();
	}
	
	public override void Anim_Out_RotateComplete() 	
	{

	//вызывается в конце анимации (Вращения)
	}
	
	
		
	public override void Anim_Out_Scale() 	
	{
		base.Anim_Out_Scale();
		
	}
	
	public override void Anim_Out_ScaleComplete() 	
	{
	//вызывается в конце анимации (масштабирования)
	}
	
	public override void Anim_Out_Fade() 	
	{
		base.Anim_Out_Fade();
		
	}
	
	
	public override void Anim_Out_FadeComplete() 	
	{
	}
	
	public override void Anim_Out_AllComplete() 	
	{
		//вызывается в конце всей анимации (все анимации закончились)
	}
	

	/// <summary>
	/// The delay is passed to the base loop unchanged.
	/// </summary>
	public override void Anim_Idle_ScaleLoop(float delay) 
	{
		base.Anim_Idle_ScaleLoop(delay);
	}
	
	public override void Anim_Idle_StopScaleLoop()
	{
		base.Anim_Idle_StopScaleLoop();
}
	
public override void Anim_Idle_FadeLoop(float delay)
	{
			base.Anim_Idle_FadeLoop(delay);
	}

public override void Anim_Idle_StopFadeLoop()
{
	base.Anim_Idle_StopFadeLoop();
}

}
