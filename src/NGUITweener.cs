/*
 * Gives a GameObject one-call animation helpers. Each StartTweener method adds the matching NGUI
 * tween component to this GameObject, copies the style, curve, range, duration and delay onto it,
 * and registers a finish handler. That handler removes the component and then runs the caller's
 * callback. Each tween kind has its own field, so at most one component per kind exists at a time,
 * while different kinds can play together. The shared curve is only read when a component is
 * created, so it must be set before the call it should affect.
 */
using UnityEngine;
using System;
public class NGUITweener : NGUIElement {
	/// <summary>
	/// One cached component per tween kind. Each field stays null until its Start method first
	/// runs, and the finish handler destroys the component again and clears the field, so the next
	/// call, one from the caller's Complete callback included, builds a fresh one.
	/// </summary>
	private TweenPosition tweenPosition = null;
	private TweenRotation tweenRotation = null;
	private TweenScale tweenScale = null;
	private TweenTransform tweenTransform = null;
	private TweenFOV tweenFOV = null;
	private TweenOrthoSize tweenOrthoSize = null;
	private TweenColor tweenColor = null;
	private TweenAlpha tweenAlpha = null;
	private TweenWidth tweenWidth = null;
	private TweenHeight tweenHeight = null;
	/// <summary>
	/// 缓动类型和动画曲线
	/// </summary>
	private AnimationCurve animationCurve = new AnimationCurve (
		new Keyframe(0f, 0f, 0f, 1f),
		new Keyframe(1f, 1f, 1f, 0f));
	/// <summary>
	/// The default curve goes from (0,0) to (1,1) with slope 1 at both ends, which gives even,
	/// linear progress. Setting this replaces the reference, so tweens already created keep the
	/// curve they were given.
	/// </summary>
	public AnimationCurve AnimationCurve{
		set{
			this.animationCurve = value;
		}
	}
	//================== UITweener.TweenPosition =========================
	/// <summary>
	/// v0.4　相对位置　缓动
	/// </summary>
	/// <param name="style">播放样式</param>
	/// <param name="from">起始位置</param>
	/// <param name="to">结束位置</param>
	/// <param name="startDelay">起始播放延时</param>
	public void StartTweenerPosition(UITweener.Style style, Vector3 from, Vector3 to,
	                                 float duration = 1f,
	                                 float startDelay = 0f,
	                                 System.Action Complete = null) {
		// A component is only built and configured when none of this kind exists. If one is still
		// playing, the new style, range, duration and delay are not applied, and the call only
		// adds another finish handler to the running tween.
		if (tweenPosition == null) {
			// An NGUI tween plays by itself once it is enabled, so adding the component is what
			// starts the animation after startDelay seconds; no Play call is needed.
			this.tweenPosition = this.gameObject.AddComponent<TweenPosition>();
			this.tweenPosition.style         = style;
			this.tweenPosition.animationCurve= this.animationCurve;
			this.tweenPosition.from          = from;
			this.tweenPosition.to            = to;
			this.tweenPosition.duration      = duration;
			this.tweenPosition.delay         = startDelay;
		}
		// onFinished fires only when a tween ends, which NGUI does for Style.Once. With Loop or
		// PingPong the component stays in place and Complete never runs. Destroy takes effect at
		// the end of the frame, so Complete runs while the component still exists.
		EventDelegate.Add(tweenPosition.onFinished,delegate() {
			Destroy(tweenPosition);
			tweenPosition = null;
			if(Complete != null){
				Complete();				
			}
			
		});
		
	}
	
	//================== UITweener.TweenRotation =========================

	/// <summary>
	/// v0.4  缓动　旋转
	/// </summary>
	/// <param name="style">播放样式</param>
	/// <param name="from">起始旋转角度</param>
	/// <param name="to">结束旋转解读</param>
	/// <param name="startDelay">起始播放延时</param>
	public void StartTweenerRotation(UITweener.Style style, Vector3 from, Vector3 to,
	                                 float duration = 1f,
	                                 float startDelay = 0f,
	                                 System.Action Complete = null) {
		// Uses the same create-once, destroy-on-finish steps as StartTweenerPosition, here for
		// local Euler angles in degrees.
		if (tweenRotation == null) {
			this.tweenRotation = this.gameObject.AddComponent<TweenRotation>();
			this.tweenRotation.style         = style;
			this.tweenRotation.animationCurve= this.animationCurve;
			this.tweenRotation.from          = from;
			this.tweenRotation.to            = to;
			this.tweenRotation.duration      = duration;
			this.tweenRotation.delay         = startDelay;
		}
		EventDelegate.Add(tweenRotation.onFinished,delegate() {
			Destroy(tweenRotation);
			tweenRotation = null;
			if(Complete != null){
				Complete();				
			}
			
		});
	}
	//================== UITweener.TweenScale =========================

	/// <summary>
	/// v0.4　缩放　缓动
	/// </summary>
	/// <param name="style">播放样式</param>
	/// <param name="from">起始缩放</param>
	/// <param name="to">结束缩放</param>
	/// <param name="startDelay">起始播放延时</param>
	public void StartTweenerScale(UITweener.Style style, Vector3 from, Vector3 to,
	                              float duration = 1f,
	                              float startDelay = 0f,
	                              System.Action Complete = null) {
		// Uses the same steps for local scale; for example, from (0,0,0) to (1,1,1) grows the
		// object from nothing to its normal size.
		if (tweenScale == null) {
			this.tweenScale = this.gameObject.AddComponent<TweenScale>();
			this.tweenScale.style         = style;
			this.tweenScale.animationCurve= this.animationCurve;
			this.tweenScale.from          = from;
			this.tweenScale.to            = to;
			this.tweenScale.duration      = duration;
			this.tweenScale.delay         = startDelay;
		}
		EventDelegate.Add(tweenScale.onFinished,delegate() {
			Destroy(tweenScale);
			tweenScale = null;
			if(Complete != null){
				Complete();				
			}
		});
	}
	
	//================== UITweener.TweenTransform ======================

	/// <summary>
	/// v0.4　Transform　缓动
	/// </summary>
	/// <param name="style">播放样式</param>
	/// <param name="from">起始位置</param>
	/// <param name="to">结束位置</param>
	/// <param name="startDelay">起始播放延时</param>
	public void StartTweenerTransform(UITweener.Style style, Transform from, Transform to,
	                                  float duration = 1f,
	                                  float startDelay = 0f,
	                                  System.Action Complete = null) {
		// Uses the same steps, but from and to are Transforms, and the tween reads their values
		// while it plays instead of using fixed vectors.
		if (tweenTransform == null) {
			this.tweenTransform = this.gameObject.AddComponent<TweenTransform>();
			this.tweenTransform.style         = style;
			this.tweenTransform.animationCurve= this.animationCurve;
			this.tweenTransform.from          = from;
			this.tweenTransform.to            = to;
			this.tweenTransform.duration      = duration;
			this.tweenTransform.delay         = startDelay;
		}
		EventDelegate.Add(tweenTransform.onFinished,delegate() {
			Destroy(tweenTransform);
			tweenTransform = null;
			if(Complete != null){
				Complete();				
			}
		});
	}
	
	//================== UITweener.TweenFOV ======================

	/// <summary>
	/// v0.4　FOV　缓动
	/// </summary>
	/// <param name="style">播放样式</param>
	/// <param name="from">起始FOV值</param>
	/// <param name="to">结束FOV值</param>
	/// <param name="startDelay">起始播放延时</param>
	public void StartTweenerFOV(UITweener.Style style, float from, float to,
	                            float duration = 1f,
	                            float startDelay = 0f,
	                            System.Action Complete = null) {
		// Uses the same steps for a camera field of view in degrees.
		if (tweenFOV == null) {
			this.tweenFOV = this.gameObject.AddComponent<TweenFOV>();
			this.tweenFOV.style         = style;
			this.tweenFOV.animationCurve= this.animationCurve;
			this.tweenFOV.from          = from;
			this.tweenFOV.to            = to;
			this.tweenFOV.duration      = duration;
			this.tweenFOV.delay         = startDelay;
		}
		EventDelegate.Add(tweenFOV.onFinished,delegate() {
			Destroy(tweenFOV);
			tweenFOV = null;
			if(Complete != null){
				Complete();				
			}
		});
	}
	
	//================== UITweener.TweenOrthoSize ======================

	/// <summary>
	/// v0.4　正交大小　缓动
	/// </summary>
	/// <param name="style">播放样式</param>
	/// <param name="from">起始大小</param>
	/// <param name="to">结束大小</param>
	/// <param name="startDelay">起始播放延时</param>
	public void StartTweenerOrthoSize(UITweener.Style style, float from, float to,
	                                  float duration = 1f,
	                                  float startDelay = 0f,
	                                  System.Action Complete = null) {
		// Uses the same steps for an orthographic camera size.
		if (tweenOrthoSize == null) {
			this.tweenOrthoSize = this.gameObject.AddComponent<TweenOrthoSize>();
			this.tweenOrthoSize.style         = style;
			this.tweenOrthoSize.animationCurve= this.animationCurve;
			this.tweenOrthoSize.from          = from;
			this.tweenOrthoSize.to            = to;
			this.tweenOrthoSize.duration      = duration;
			this.tweenOrthoSize.delay         = startDelay;
		}
		
		EventDelegate.Add(tweenOrthoSize.onFinished,delegate() {
			Destroy(tweenOrthoSize);
			tweenOrthoSize = null;
			if(Complete != null){
				Complete();				
			}
			
		});
	}
	
	//================== UITweener.TweenColor ======================

	/// <summary>
	/// v0.4　颜色　缓动
	/// </summary>
	/// <param name="style">播放样式</param>
	/// <param name="from">起始颜色</param>
	/// <param name="to">结束颜色</param>
	/// <param name="startDelay">起始播放延时</param>
	public void StartTweenerColor(UITweener.Style style, Color32 from, Color32 to,
	                              float duration = 1f,
	                              float startDelay = 0f,
	                              System.Action Complete = null) {
		// Color32 values convert implicitly to Color when they are stored, so a channel of 255
		// becomes 1.0 and 128 becomes about 0.502.
		if (tweenColor == null) {
			this.tweenColor = this.gameObject.AddComponent<TweenColor>();
			this.tweenColor.style         = style;
			this.tweenColor.animationCurve= this.animationCurve;
			this.tweenColor.from          = from;
			this.tweenColor.to            = to;
			this.tweenColor.duration      = duration;
			this.tweenColor.delay         = startDelay;
		}
		EventDelegate.Add(tweenColor.onFinished,delegate() {
			Destroy(tweenColor);
			tweenColor = null;
			if(Complete != null){
				Complete();				
			}
		});
	}
	
	//================== UITweener.TweenAlpha ======================

	/// <summary>
	/// v0.4　透明度　缓动
	/// </summary>
	/// <param name="style">播放样式</param>
	/// <param name="from">起始透明度</param>
	/// <param name="to">结束透明度</param>
	/// <param name="startDelay">起始播放延时</param>
	public void StartTweenerAlpha(UITweener.Style style, float from, float to,
	                              float duration = 1f,
	                              float startDelay = 0f,
	                              System.Action Complete = null) {
		// Alpha runs from 0 (invisible) to 1 (opaque). SetInfoBase uses this call for its 0-to-1
		// fade-in over 0.4 s after a 0.1 s delay.
		if (tweenAlpha == null) {
			this.tweenAlpha = this.gameObject.AddComponent<TweenAlpha>();
			this.tweenAlpha.style         = style;
			this.tweenAlpha.animationCurve= this.animationCurve;
			this.tweenAlpha.from          = from;
			this.tweenAlpha.to            = to;
			this.tweenAlpha.duration      = duration;
			this.tweenAlpha.delay         = startDelay;
		}
		EventDelegate.Add(tweenAlpha.onFinished,delegate() {
			Destroy(tweenAlpha);
			tweenAlpha = null;
			if(Complete != null){
				Complete();				
			}
		});
	}
	
	/// <summary>
	/// v0.4　宽度　缓动
	/// </summary>
	/// <param name="style">播放样式</param>
	/// <param name="from">起始宽度</param>
	/// <param name="to">结束宽度</param>
	/// <param name="startDelay">起始播放延时</param>
	public void StartTweenerWidth(UITweener.Style style, int from, int to,
	                              float duration = 1f,
	                              float startDelay = 0f,
	                              System.Action Complete = null) {
		// Uses the same steps for the widget width, given in whole pixels.
		if (tweenWidth == null) {
			this.tweenWidth = this.gameObject.AddComponent<TweenWidth>();
			this.tweenWidth.style         = style;
			this.tweenWidth.animationCurve= this.animationCurve;
			this.tweenWidth.from          = from;
			this.tweenWidth.to            = to;
			this.tweenWidth.duration      = duration;
			this.tweenWidth.delay         = startDelay;
		}
		EventDelegate.Add(tweenWidth.onFinished,delegate() {
			Destroy(tweenWidth);
			tweenWidth = null;
			if(Complete != null){
				Complete();				
			}
		});
	}
	
	/// <summary>
	/// v0.4　高度　缓动
	/// </summary>
	/// <param name="style">播放样式</param>
	/// <param name="from">起始高度</param>
	/// <param name="to">结束高度</param>
	/// <param name="startDelay">起始播放延时</param>
	public void StartTweenerHeight(UITweener.Style style, int from, int to,
	                               float duration = 1f,
	                               float startDelay = 0f,
	                               System.Action Complete = null) {
		// Uses the same steps for the widget height, given in whole pixels.
		if (tweenHeight == null) {
			this.tweenHeight = this.gameObject.AddComponent<TweenHeight>();
			this.tweenHeight.style         = style;
			this.tweenHeight.animationCurve= this.animationCurve;
			this.tweenHeight.from          = from;
			this.tweenHeight.to            = to;
			this.tweenHeight.duration      = duration;
			this.tweenHeight.delay         = startDelay;
		}
		EventDelegate.Add(tweenHeight.onFinished,delegate() {
			Destroy(tweenHeight);
			tweenHeight = null;
			if(Complete != null){
				Complete();				
			}
		});
	}
}
