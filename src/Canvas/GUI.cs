/*
 * Base behaviour for canvases that replaces child Text values starting with @ with localized
 * strings, either right away if the language is already loaded or when the language-loaded event
 * fires.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RALNEDEX.Canvas
{
    /*
     * Базовый класс для канвасов. Отвечает за подстановку локализованных строк
     */
    public class GUI : MonoBehaviour
    {
        public GUI()
        {
        }

        protected virtual void OnEnable()
        {
            if (GameManager.instance.languageLoaded)
            {
                OnLanguageLoaded();
            }
            else
            {
                EventManager.StartListening(GameManager.EventLanguageLoaded, OnLanguageLoaded);
            }
        }

        protected virtual void OnDisable()
        {
        }

        /*
         * Загрузить строки
         */
        protected virtual void OnLanguageLoaded()
        {
            // Unsubscribes first so the handler runs only once. After replacement a text no longer
            // starts with @, so enabling the canvas again leaves it alone. GetComponentsInChildren
            // without arguments skips inactive children, so their keys are not translated.
            EventManager.StopListening(GameManager.EventLanguageLoaded, OnLanguageLoaded);

            Text[] texts = gameObject.GetComponentsInChildren<Text>();

            foreach (Text text in texts)
            {
                if (text.text.StartsWith("@"))
                {
                    text.text = GameManager.instance.language.Get(text.text);
                }
            }
        }
    }
}
