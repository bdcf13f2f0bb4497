// Stand-in for NGUI 2.x UIEventListener, UIButton, UIButtonColor, UIImageButton, UICheckbox and UISlider; global namespace; components that keep their values and call the delegates handed to them.
using UnityEngine;

/// <summary>Turns NGUI's event messages on its object into delegate calls (onClick & co.).</summary>
public partial class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public VoidDelegate onClick;
    public BoolDelegate onPress;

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
}

/// <summary>A button: can be switched off (then it ignores presses).</summary>
public partial class UIButton : UIButtonColor
{
}

/// <summary>A button that swaps its sprite on hover/press.</summary>
public partial class UIImageButton : MonoBehaviour
{
}

/// <summary>A checkbox (NGUI 2.x): a click toggles it; in a radio group the others are cleared.</summary>
public partial class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public static UICheckbox current;

    public UISprite checkSprite;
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
        Horizontal
    }

    public delegate void OnValueChange(float val);

    public static UISlider current;

    public Transform foreground;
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
