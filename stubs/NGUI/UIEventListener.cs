// Stand-in for NGUI 2.x UIEventListener, UIButton, UIButtonColor, UIImageButton, UICheckbox and UISlider; global namespace; components that keep their values and call the delegates handed to them.
using UnityEngine;

/// <summary>Turns NGUI's event messages on its object into delegate calls (onClick & co.).</summary>
public partial class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void StringDelegate(GameObject go, string text);
    public delegate void ObjectDelegate(GameObject go, GameObject draggedObject);
    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

    public object parameter;

    public VoidDelegate onSubmit;
    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public BoolDelegate onHover;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;
    public FloatDelegate onScroll;
    public VectorDelegate onDrag;
    public ObjectDelegate onDrop;
    public StringDelegate onInput;
    public KeyCodeDelegate onKey;

    private void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }
    private void OnClick() { if (onClick != null) onClick(gameObject); }
    private void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
    private void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
    private void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    private void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
    private void OnScroll(float delta) { if (onScroll != null) onScroll(gameObject, delta); }
    private void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
    private void OnDrop(GameObject go) { if (onDrop != null) onDrop(gameObject, go); }
    private void OnInput(string text) { if (onInput != null) onInput(gameObject, text); }
    private void OnKey(KeyCode key) { if (onKey != null) onKey(gameObject, key); }

    /// <summary>The object's listener, added if missing.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

/// <summary>Tints a target widget on hover/press.</summary>
public partial class UIButtonColor : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
    public Color pressed = Color.grey;
    public float duration = 0.2f;

    protected Color mColor = Color.white;
    protected bool mStarted;

    public Color defaultColor
    {
        get { return mColor; }
        set { mColor = value; }
    }

    protected virtual void OnPress(bool isPressed)
    {
        SetColor(isPressed ? pressed : mColor);
    }

    protected void SetColor(Color c)
    {
        GameObject target = tweenTarget != null ? tweenTarget : gameObject;
        UIWidget w = target.GetComponent<UIWidget>();
        if (w != null) w.color = c;
    }
}

/// <summary>A button: can be switched off (then it ignores presses).</summary>
public partial class UIButton : UIButtonColor
{
    public Color disabledColor = Color.grey;

    private bool mEnabled = true;

    public bool isEnabled
    {
        get
        {
            Collider col = GetComponent<Collider>();
            return mEnabled && (col == null || col.enabled);
        }
        set
        {
            mEnabled = value;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            SetColor(value ? mColor : disabledColor);
        }
    }

    protected override void OnPress(bool isPressed)
    {
        if (isEnabled) base.OnPress(isPressed);
    }
}

/// <summary>A button that swaps its sprite on hover/press.</summary>
public partial class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    private bool mEnabled = true;

    public bool isEnabled
    {
        get { return mEnabled; }
        set
        {
            mEnabled = value;
            UpdateImage();
        }
    }

    private void OnPress(bool pressed)
    {
        if (!mEnabled || target == null) return;
        target.spriteName = pressed ? pressedSprite : normalSprite;
    }

    private void UpdateImage()
    {
        if (target != null) target.spriteName = mEnabled ? normalSprite : disabledSprite;
    }
}

/// <summary>A checkbox (NGUI 2.x): a click toggles it; in a radio group the others are cleared.</summary>
public partial class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public static UICheckbox current;

    public UISprite checkSprite;
    public Animation checkAnimation;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    public bool startsChecked = true;
    public Transform radioButtonRoot;
    public bool optionCanBeNone;
    public OnStateChange onStateChange;

    private bool mChecked = true;
    private bool mStarted;

    public bool isChecked
    {
        get { return mChecked; }
        set
        {
            if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) Set(value);
        }
    }

    private void Awake()
    {
        mChecked = startsChecked;
    }

    private void Start()
    {
        if (eventReceiver == null) eventReceiver = gameObject;
        mChecked = !startsChecked;
        mStarted = true;
        Set(startsChecked);
    }

    private void OnClick()
    {
        if (enabled) isChecked = !isChecked;
    }

    private void Set(bool state)
    {
        if (!mStarted)
        {
            mChecked = state;
            startsChecked = state;
            if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
            return;
        }
        if (mChecked == state) return;
        if (radioButtonRoot != null && state)
        {
            foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
            {
                if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
            }
        }
        mChecked = state;
        if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
        current = this;
        if (onStateChange != null) onStateChange(mChecked);
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
        {
            eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
        }
        current = null;
    }
}

/// <summary>A slider (NGUI 2.x): its value 0..1 scales the foreground and is reported to its listeners.</summary>
public partial class UISlider : MonoBehaviour
{
    public enum Direction
    {
        Horizontal,
        Vertical
    }

    public delegate void OnValueChange(float val);

    public static UISlider current;

    public Transform foreground;
    public Transform thumb;
    public Direction direction = Direction.Horizontal;
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";
    public int numberOfSteps;
    public OnValueChange onValueChange;
    public Vector2 fullSize = Vector2.zero;

    [SerializeField]
    private float rawValue = 1f;

    public float sliderValue
    {
        get
        {
            float v = rawValue;
            if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return v;
        }
        set { Set(value, false); }
    }

    public void ForceUpdate()
    {
        Set(rawValue, true);
    }

    private void Set(float input, bool force)
    {
        float val = Mathf.Clamp01(input);
        if (!force && Mathf.Approximately(rawValue, val)) return;
        rawValue = val;
        if (foreground != null)
        {
            UISprite sprite = foreground.GetComponent<UISprite>();
            if (sprite is UIFilledSprite)
            {
                sprite.fillAmount = sliderValue;
            }
            else if (fullSize != Vector2.zero)
            {
                Vector3 scale = foreground.localScale;
                if (direction == Direction.Horizontal) scale.x = fullSize.x * sliderValue;
                else scale.y = fullSize.y * sliderValue;
                foreground.localScale = scale;
            }
        }
        current = this;
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
        {
            eventReceiver.SendMessage(functionName, sliderValue, SendMessageOptions.DontRequireReceiver);
        }
        if (onValueChange != null) onValueChange(sliderValue);
        current = null;
    }
}
