using UnityEngine;

namespace Telretor
{
    public static class Json
    {
        /// <summary>
        /// Reads the Resources text asset of that name with JsonUtility.
        /// </summary>
        public static T Get<T>(string name)
        {
            return JsonUtility.FromJson<T>(Resources.Load<TextAsset>(name).text);
        }
    }
}
