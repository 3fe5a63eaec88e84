/*
 * SmsParameters picks an SMS message either by a Template string or by a template id with
 * variables to fill in.
 */
using System.Collections.Generic;

namespace Portal.DataModel.Invites
{
    public class SmsParameters
    {
		public string Template { get; set; }
        public string SmsTemplateId { get; set; }
        public Dictionary<string, string> SmsTemplateVariables { get; set; }
    }
}
