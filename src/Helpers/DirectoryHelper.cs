using System;
using System.IO;

namespace WindowFit.Helpers
{
    public static class DirectoryHelper
    {
        /// <summary>
        /// 중간 폴더까지 모두 만든다. 만들 수 없으면 false
        /// </summary>
        public static Boolean CreateDirectories(String path)
        {
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
