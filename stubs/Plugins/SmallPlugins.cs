// Stands in for small third-party scripts the game names: the NGUI-style TweenScale and TweenAlpha components and
// the ImageEffect_BlurBox camera effect (only `enabled` is used; nothing is drawn here), and ShrinkText, a
// UnityEngine.UI.Text that shrinks its font to fit (no layout here, so it is a plain Text).
using UnityEngine;

public class TweenScale : MonoBehaviour { }

public class TweenAlpha : MonoBehaviour { }

public class ImageEffect_BlurBox : MonoBehaviour { }

public class ShrinkText : UnityEngine.UI.Text { }
