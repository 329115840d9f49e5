/*
 * Works like the Apple holder, but with its own data block, a 15-entry order array and key 44, and
 * gives the bytes used to check Google Play receipts.
 */
namespace UnityEngine.Purchasing.Security {
    public class GooglePlayTangle
    {
        private static byte[] data = System.Convert.FromBase64String("CetT7Zd2AVDVbigOAuIOob94YTUOiaXqF35Nd7eqsKNMCUCPZYTa1Xr6tOxWJeEFhW6UtLSkDeJmLYFdsUtVw3WvEyd2Zmzwaqpgthltypes4qVGgIHE8aDmOOTqau1hUCagLoBjtVuhelfNtM/JBwN9HbPVEUQQHK4tDhwhKiUGqmSq2yEtLS0pLC/bWOzWqO/XSfcr83R677QgGsDR8bqc5vXHF/+bCvhX7I/cukssIsAAO/uSmlOGudAVINcwSPXTcIuegyuYV3wvlYcHnRAQ4hbVZ5UhObzg1UYncgPqmNRETQvMW0JD14IN+0FEoJE6VFuGG45yy45rWKnVYoO/CLyuLSMsHK4tJi6uLS0srgHD855onnwxJEQ07g9S/y4vLSwt");
        private static int[] order = new int[] { 8,12,11,5,13,9,8,11,13,13,13,13,13,13,14 };
        private static int key = 44;

        public static readonly bool IsPopulated = true;

        public static byte[] Data() {
        	if (IsPopulated == false)
        		return null;
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
