namespace ObveZa.MonoBehaviour.Singleton
{
    using System;

    using UnityEngine;

    /// <summary>
    /// Generic for the Singleton pattern based on derived classes
    /// </summary>
    /// <typeparam name="T">type of the derived class</typeparam>
    public class DontDestroySingleton<T> : UnityEngine.MonoBehaviour where T : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// インスタンス
        /// </summary>
        private static T instance;

        /// <summary>
        /// Provides central spot for the reference to the instance
        /// </summary>
        /// <returns>Returns reference to the instance</returns>
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType(typeof(T)) as T;
                    if (instance == null) Debug.Log(ObveZa.Basic.String.Append(typeof(T).Name , "は存在しません。"));
                }
                return instance;
            }
        }

        /// <summary>
        /// The Awake function
        /// </summary>
        protected void Awake()
        {
            if (CheckExistInstance())
            {
                DontDestroyOnLoad(this);
            }
        }

        /// <summary>
        /// Check if instance exist and see using other scripts
        /// </summary>
        /// <returns>Return result</returns>
        protected bool CheckExistInstance()
        {
            if (this == Instance) { return true; }

            Destroy(gameObject);
            Destroy(this);
            return false;
        }
    }

}
