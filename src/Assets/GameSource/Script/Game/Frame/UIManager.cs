/*
 * Creates UI forms on demand from prefabs listed in a JSON map of form names to paths, places them
 * under the tagged canvas and switches them on and off. Created forms are cached by name. Before
 * each lookup, entries that Unity reports destroyed, as after a scene change, are purged, so the
 * next show creates them again. The shown set also keeps the forms a HideOther form has hidden, so
 * closing that form can reactivate them.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// UI窗体管理：按名称加载（预设路径见 ConstPro.PATH_R_FORM）、显示、关闭窗体。
    /// 窗体随场景销毁，再次显示时重新创建。
    /// </summary>
    public class UIManager
    {
        //窗体名称 → 预设路径
        private Dictionary<string, string> _DicFormsPaths = new Dictionary<string, string>();
        //已创建的窗体
        private Dictionary<string, BaseUIForm> _DicALLUIForms = new Dictionary<string, BaseUIForm>();
        //当前打开的窗体
        private Dictionary<string, BaseUIForm> _DicCurrentShowUIForms = new Dictionary<string, BaseUIForm>();
        /// <summary>
        /// The canvas is cached; once destroyed it compares as null and is looked up again.
        /// </summary>
        private Transform _TraCanvasTransfrom;

        public UIManager()
        {
            // If the config is missing, the path map stays empty, so every later show logs a
            // missing form and returns.
            TextAsset config = Resources.Load<TextAsset>(ConstPro.PATH_R_FORM);
            if (config != null)
            {
                _DicFormsPaths = JsonConvert.DeserializeObject<Dictionary<string, string>>(config.text);
            }
            else
            {
                Debug.LogError("UIManager: 找不到 " + ConstPro.PATH_R_FORM);
            }
        }

        /// <summary>
        /// 显示窗体：返回时窗体已创建，Awake 已执行
        /// </summary>
        public void ShowUIForms(string uiFormName)
        {
            BaseUIForm form = LoadFormsToAllUIFormsCatch(uiFormName);
            if (form == null)
            {
                return;
            }
            // Only a form not already shown hides the others, so showing it twice does not hide
            // forms opened in between. Example: with A shown, showing the HideOther form B makes A
            // inactive, but A stays in the shown set.
            if (form.CurrentUIType.UIForms_ShowMode == UIFormShowMode.HideOther && !_DicCurrentShowUIForms.ContainsKey(uiFormName))
            {
                foreach (BaseUIForm other in _DicCurrentShowUIForms.Values.ToList())
                {
                    other.gameObject.SetActive(false);
                }
            }
            _DicCurrentShowUIForms[uiFormName] = form;
            //后显示的在上层；ReverseChange 弹出窗体叠在之前的窗体上，之前的保持显示
            form.transform.SetAsLastSibling();
            form.gameObject.SetActive(true);
        }

        /// <summary>
        /// 关闭窗体；HideOther 窗体关闭时重新显示被它隐藏的窗体
        /// </summary>
        public void CloseUIForms(string uiFormName)
        {
            BaseUIForm form;
            ClearDestroyedForms();
            if (!_DicALLUIForms.TryGetValue(uiFormName, out form))
            {
                return;
            }
            // Only a form that was in the shown set restores the others; closing a HideOther form
            // that was not shown leaves them unchanged.
            bool wasShown = _DicCurrentShowUIForms.Remove(uiFormName);
            form.gameObject.SetActive(false);
            if (wasShown && form.CurrentUIType.UIForms_ShowMode == UIFormShowMode.HideOther)
            {
                // Every entry left in the shown set is activated, including any that were already
                // inactive before.
                foreach (BaseUIForm other in _DicCurrentShowUIForms.Values.ToList())
                {
                    other.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 取已创建的窗体，没有（或已随场景销毁）则加载预设创建
        /// </summary>
        private BaseUIForm LoadFormsToAllUIFormsCatch(string uiFormName)
        {
            BaseUIForm form;
            ClearDestroyedForms();
            if (_DicALLUIForms.TryGetValue(uiFormName, out form))
            {
                return form;
            }
            string path;
            GameObject prefab = null;
            if (_DicFormsPaths.TryGetValue(uiFormName, out path))
            {
                prefab = Resources.Load<GameObject>(path);
            }
            if (prefab == null)
            {
                Debug.LogError("UIManager: 找不到窗体 " + uiFormName);
                return null;
            }
            GameObject go = Object.Instantiate(prefab);
            // The instance takes the form name instead of the prefab's clone name.
            go.name = uiFormName;
            form = go.GetComponent<BaseUIForm>();
            if (form == null)
            {
                Debug.LogError("UIManager: " + path + " 没有 BaseUIForm");
                // A prefab without a BaseUIForm is destroyed and not cached, so each show of that
                // form tries again and logs again.
                Object.Destroy(go);
                return null;
            }
            // Passing worldPositionStays as false keeps the prefab's local layout under the
            // canvas.
            go.transform.SetParent(GetCanvas(), false);
            _DicALLUIForms.Add(uiFormName, form);
            return form;
        }

        private Transform GetCanvas()
        {
            if (_TraCanvasTransfrom == null)
            {
                GameObject canvas = GameObject.FindGameObjectWithTag(ConstPro.SYS_TAG_CANVAS);
                if (canvas == null)
                {
                    // When the scene has no tagged canvas, one is made from the canvas prefab.
                    canvas = Object.Instantiate(Resources.Load<GameObject>(ConstPro.PATH_R_CANVAS));
                }
                _TraCanvasTransfrom = canvas.transform;
            }
            return _TraCanvasTransfrom;
        }

        private void ClearDestroyedForms()
        {
            // Keys are collected first because removing entries while enumerating the dictionary
            // would throw.
            foreach (string name in _DicALLUIForms.Where(p => p.Value == null).Select(p => p.Key).ToList())
            {
                _DicALLUIForms.Remove(name);
                _DicCurrentShowUIForms.Remove(name);
            }
        }
    }
}
