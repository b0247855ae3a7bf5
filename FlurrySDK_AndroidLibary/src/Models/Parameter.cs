namespace FlurrySDK_AndroidLibary.Models
{
    /// <summary>
    /// An event parameter: its name and value.
    /// </summary>
    public class Parameter
    {
        public string Key;
        public string Value;

        public Parameter(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
