/*
 * A clickable view whose background color follows its disabled and toggle state, and whose click
 * either flips a toggle or drives a named view switcher. The fields tagged
 * ChangeHandler("UpdateBehavior") name UpdateBehavior as their change handler. UpdateBehavior
 * keeps a saved normal BgColor, swaps in DisabledColor or PressedColor while one of those states
 * holds, and restores the saved color once neither does. ButtonMouseClick reads the
 * colon-separated Goto string to choose a switcher, an operation and a target.
 */
using UnityEngine;
using System;
using SimpleJSON;

namespace UReact
{
    [UReact.InternalView]
		public class Button : View
		{
				public ViewAction Click;
				public ViewAction Hover;
				public ViewAction Press;
		
				public Label ButtonLabel;
				public Image ButtonImage;
				[ChangeHandler("UpdateBehavior")]
				public bool Disabled;
				[ChangeHandler("UpdateBehavior")]
				public bool IsToggleButton;
				[ChangeHandler("UpdateBehavior")]
				public bool ToggleValue;
				[ChangeHandler("UpdateBehavior")]
				public Color BgColor;
				[ChangeHandler("UpdateBehavior")]
				public string BgSrc;
				public string Text;
				public string Font;
				public FontStyle FontStyle;
				public int Size;
				public Color FontColor;
				public NGUIText.Alignment TextAlign;
				public Color EffectColor;
				public Vector2 EffectDistance;
				public UILabel.Effect FontEffect;
				[ChangeHandler("UpdateBehavior")]
				public Color HoverColor;
				[ChangeHandler("UpdateBehavior")]
				public Color PressedColor;
				[ChangeHandler("UpdateBehavior")]
				public Color DisabledColor;
				public ViewAnimation HoverColorAnimation;
				public ViewAnimation PressedColorAnimation;
				public string Goto;
				/// <summary>
				/// Background color to restore once no override applies, while _bgColorOverridden
				/// says whether BgColor currently holds DisabledColor or PressedColor instead.
				/// </summary>
				private Color _bgColorNormal;
				private bool _bgColorOverridden;
				
				public Button()
				{
					this.Disabled = false;
					this.ToggleValue = false;
					this.IsToggleButton = false;
					this.Text = string.Empty;
					this.FontStyle = FontStyle.Normal;
					this.FontColor = Color.white;
					this.TextAlign = NGUIText.Alignment.Center;
					this.EffectColor = Color.clear;
					this.EffectDistance = Vector2.zero;
					this.FontEffect = UILabel.Effect.None;
					this.HoverColor = Color.blue;
					this.PressedColor = Color.red;
					this.DisabledColor = Color.white;
					this.BgColor = Color.green;
					
					this.Text = string.Empty;
				}
				
				public override void UpdateBehavior()
				{
					// Capture only while not overridden, or the override color would be saved as
					// the normal color and never undone.
					if (!_bgColorOverridden)
					{
						_bgColorNormal = this.BgColor;
					}
					// Disabled takes priority over a toggled-on state.
					if (Disabled)
					{
						_bgColorOverridden = true;
						this.SetValue(() => this.BgColor, this.DisabledColor);
					}
					else if (IsToggleButton && ToggleValue)
					{
						_bgColorOverridden = true;
						this.SetValue(() => this.BgColor, this.PressedColor);
					}
					else if (_bgColorOverridden)
					{
						// Restore only after an override, so a BgColor that was set directly is
						// left alone.
						_bgColorOverridden = false;
						this.SetValue(() => this.BgColor, _bgColorNormal);
					}
					base.UpdateBehavior();
				}
				
				public void ButtonMouseClick()
				{
						if (IsToggleButton)
						{
							// Toggle buttons only flip ToggleValue and ignore Goto; ToggleValue
							// names UpdateBehavior as its change handler, which recolors the
							// background.
							this.SetValue(() => this.ToggleValue, !ToggleValue);
						}
						else if (!string.IsNullOrEmpty(Goto) && Goto.Contains(":"))
						{
							// Goto has the form switcher:operation:target, e.g.
							// "Main:SwitchTo:Prev" calls SwitchToPrev on switcher Main, while
							// "Main:Show:Settings" calls Show("Settings", true, true); any other
							// operation does nothing.
							string[] a = Goto.Split(':');
							string swName = a[0];
							string opStr = a[1];
							string swTo = a[2];
							if (opStr.Equals("SwitchTo"))
							{
								if (swTo.Equals("Prev"))
                                {
                                    // Each switcher call is skipped when the named switcher isn't
                                    // found.
                                    if(ViewSwitcher.GetSwitcher(swName))
                                        ViewSwitcher.GetSwitcher(swName).SwitchToPrev();
                                }
                                else
                                {
                                    if (ViewSwitcher.GetSwitcher(swName))
                                        ViewSwitcher.GetSwitcher(swName).SwitchTo(swTo, true, true);
                                }
							}
							else if (opStr.Equals("Show"))
							{
                                if (ViewSwitcher.GetSwitcher(swName))
                                    ViewSwitcher.GetSwitcher(swName).Show(swTo, true, true);
							}
						}
				}
				
				public void ButtonMousePress(UReact.Views.BoolActionData actionData)
				{
				}
				
				public void ButtonMouseHover(UReact.Views.BoolActionData actionData)
				{
				}
		}
}
