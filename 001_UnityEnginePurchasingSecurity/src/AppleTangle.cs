namespace UnityEngine.Purchasing.Security {
    public class AppleTangle
    {
        private static byte[] data = System.Convert.FromBase64String("c29mI0BmcXdqZWpgYndqbG0jQnayM1vvWQcxj2uwjB7dZnD8ZF1mvz4lZCOJMGn0DoHM3eigLPpQaVhnLDOCwAULKAUCBgYEAQEzgrUZgrCMcIJjxRhYCiyRsftHS/NjO50W9gsoBQIGBgQBAhUda3d3c3A5LCx0gQIDBQophUuF9GBnBgIzgvEzKQWooHKRRFBWwqwsQrD7+OBzzuWgTwyePvAoSisZy/3NtroN2l0f1cg+yhpx9l4N1nxcmPEmALlWjE5eDvJGfRxPaFOVQorHd2EIE4BChDCJgimFS4X0DgICBgYDM2EyCDMKBQBWvfdwmO3RZwzIekw326E9+nv8aMuWnXkPp0SIWNcVNDDIxwxOzRdq0jYxMjczMDVZFA4wNjMxMzoxMjczd2tscWp3ejIVMxcFAFYHABAOQnN6I2JwcHZuZnAjYmBgZnN3Ym1gZiUzJwUAVgcIEB5Cc3NvZiNAZnF3eTOBAnUzDQUAVh4MAgL8BwcAAQItQ6X0RE58C10zHAUAVh4gBxszFW1nI2BsbWdqd2psbXAjbGUjdnBmMDVZM2EyCDMKBQBWBwUQAVZQMhAzgQe4M4EAoKMAAQIBAQIBMw4FChyS2B1EU+gG7l16hy7oNaFUT1bvtBi+kEEnESnEDB61Tp9dYMtIgxQvI2BmcXdqZWpgYndmI3Nsb2pgeoMXKNNqRJd1Cv33aI4tQ6X0RE58BQBWHg0HFQcXKNNqRJd1Cv33aI41mk8ue7Tuj5jf8HSY8XXRdDNMwqvffSE2ySbW2gzVaNehJyAS9KKvI2JtZyNgZnF3amVqYGJ3amxtI3NnNiAWSBZaHrCX9PWfncxTucJbUyNsZSN3a2Yjd2tmbSNic3NvamBifEKrm/rSyWWfJ2gS06C45xgpwBwHBRABVlAyEDMSBQBWBwkQCUJzc2SMC7cj9MivLyNsc7U8AjOPtEDMC10zgQISBQBWHiMHgQILM4ECBzN0dC1ic3NvZi1gbG4sYnNzb2ZgYlqkBgp/FENVEh130LSIIDhEoNZsamVqYGJ3amxtI0J2d2tscWp3ejIFMwwFAFYeEAIC/AcGMwACAvwzHkrbdZwwF2aidJfKLgEAAgMCoIECJ+Ho0rRz3AxG4iTJ8m577uS2FBTDYDB09DkEL1Xo2QwiDdm5cBpMtnFiYHdqYGYjcHdid2ZuZm13cC0zd2plamBid2YjYXojYm16I3NicXczEgUAVgcJEAlCc3NvZiNKbWAtMiNAQjOBAiEzDgUKKYVLhfQOAgICtjmu9wwNA5EIsiIVLXfWPw7YYRVhb2YjcHdibWdicWcjd2ZxbnAjYgYDAIECDAMzgQIJAYECAgPnkqoKFTMXBQBWBwAQDkJzc29mI1FsbHcOBQophUuF9A4CAgYGAwCBAgIDX3NvZiNRbGx3I0BCMx0UDjM1MzcxHIaAhhiaPkQ08aqYQ40v17KTEdvaNXzChFbapJq6MUH429ZynX2iUYgait36SG/2BKghMwHrGz37UwrQUWZvamJtYGYjbG0jd2tqcCNgZnEE7346gIhQI9A7x7K8mUwJaPwo/29mI0ptYC0yJTMnBQBWBwgQHkJzU6mJ1tnn/9MKBDSzdnYi");
        private static int[] order = new int[] { 4,26,56,37,55,35,34,24,22,19,25,26,50,18,24,35,40,25,28,31,43,22,55,35,59,44,32,30,48,54,45,43,41,44,56,55,44,44,52,41,54,45,53,57,46,45,57,48,55,53,59,59,55,56,56,58,56,58,59,59,60 };
        private static int key = 3;

        /// <summary>
        /// Callers can read this flag to learn whether Data will give bytes; when it is false, Data
        /// skips the restoring call.
        /// </summary>
        public static readonly bool IsPopulated = true;

        public static byte[] Data() {
        	// Gives null, not an empty array, when no data is present, so callers must check for
        	// null.
        	if (IsPopulated == false)
        		return null;
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
