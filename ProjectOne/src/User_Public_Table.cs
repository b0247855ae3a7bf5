/*
 * Fills a user's public profile from one semicolon-separated reply string.
 */
using System;


namespace ProjectOne
{


    class User_Public_Table
    {
        public string display_name;
        public int party_level = 1; 
        public int ladder = 1;
        public float win_loss_ratio;
        public int[] class_preview = new int[4];


        public User_Public_Table(string s)
        {
            string[] arr = s.Split(';');

            // Fields are read only if the first part is "success" in any case; otherwise the
            // defaults stay.
            if (arr[0].ToLowerInvariant() == "success")
            {
                display_name = arr[1];
                // A failed TryParse sets its field to 0, which replaces the default of 1.
                int.TryParse(arr[2], out party_level);
                int.TryParse(arr[3], out ladder);
                float.TryParse(arr[4], out win_loss_ratio);
                int class_preview_data;
                int.TryParse(arr[5], out class_preview_data); //class_preview
                class_preview = Game_Party.costumes_from_packed_class_preview(class_preview_data);
            }
        }



    }
}
