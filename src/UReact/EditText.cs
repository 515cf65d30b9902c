/*
 * A text-input view drawn with an NGUI UISprite background and driven by a UIInput, both added
 * through AddComponent attributes along with a BoxCollider. Initialize caches the two components,
 * loads the atlas and copies the sprite and input settings onto them. UpdateBehavior, named as
 * change handler by most fields, reapplies those settings through the cached components, so
 * Initialize must have run first.
 */
using UnityEngine;
using System;
using SimpleJSON;

namespace UReact
{
    [UReact.InternalView]
    [AddComponent(typeof(UISprite))]
    [AddComponent(typeof(BoxCollider))]
    [AddComponent(typeof(UIInput))]
    public class EditText : View
    {
        public ViewAction Click;
        public string Altas;
        [ChangeHandler("UpdateBehavior")]
        public string Src;
        [ChangeHandler("UpdateBehavior")]
        public UISprite.FillDirection FillDirection;
        [ChangeHandler("UpdateBehavior")]
        public UISprite.Flip Flip;
        [ChangeHandler("UpdateBehavior")]
        public int Limit;
        [ChangeHandler("UpdateBehavior")]
        public UIInput.Validation Valid;
        [ChangeHandler("UpdateBehavior")]
        public UIInput.KeyboardType KeyboardType;

        /// <summary>
        /// Cached in Initialize and null before then.
        /// </summary>
        private UISprite uiSprite;
        private UIInput uiInput;
        [ChangeHandler("UpdateBehavior")]
        public UISprite.Type Type = UISprite.Type.Sliced;
        [ChangeHandler("UpdateBehavior")]
        public Color Color = Color.white;
        [ChangeHandler("UpdateBehavior")]
        public float FillAmount = 1.0f;
        
        public EditText()
        {
        }
        
        public override void Initialize ()
        {
            base.Initialize ();
            uiSprite = gameObject.GetComponent<UISprite>();
            uiInput = gameObject.GetComponent<UIInput>();
            if (!string.IsNullOrEmpty(Altas))
            {
                // Loaded from a Resources path only when a name is given; the cast yields null if
                // the asset there isn't a UIAtlas.
                uiSprite.atlas = Resources.Load(Altas, typeof(UIAtlas)) as UIAtlas;
            }
            uiSprite.spriteName = Src;
            uiSprite.type = Type;
            uiSprite.fillDirection = FillDirection;
            uiSprite.flip = Flip;
            uiSprite.color = Color;
            uiSprite.alpha = Alpha;

            // The input edits the first UILabel found on this object or its children.
            uiInput.label = this.GetComponentInChildren<UILabel>();
            uiInput.characterLimit = Limit;
            uiInput.validation = Valid;
            uiInput.keyboardType = KeyboardType;
        }
        
        public override void UpdateBehavior()
        {
            // Base runs first, then the settings are reapplied; fillAmount is set here but not in
            // Initialize.
            base.UpdateBehavior();
            uiSprite.spriteName = Src;
            uiSprite.type = Type;
            uiSprite.fillDirection = FillDirection;
            uiSprite.flip = Flip;
            uiSprite.fillAmount = FillAmount;
            uiSprite.color = Color;
            uiSprite.alpha = Alpha;

            // Looked up again on each update, so a label created later is still bound.
            uiInput.label = this.GetComponentInChildren<UILabel>();
            uiInput.characterLimit = Limit;
            uiInput.validation = Valid;
            uiInput.keyboardType = KeyboardType;
        }
    }
}
