/*
 * Builds a 1024x512 character texture from an inner texture, a hair texture and rectangles cut
 * from per-part textures, then returns it or saves it as PNG. Part ids are first grouped in a
 * static list of cTexInfo1 entries keyed by a texture id. Each entry loads its asset-bundle
 * texture once and caches it until RemoveOriginals destroys it. Init must run before any build,
 * because Regist and Retrieve iterate the list it creates. Each build method sets m_tex_w and
 * m_tex_h before Composite1 reads them, and stores its result in m_texDest for SaveTex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

//==============================================================
///**
// * @brief	キャラクタテクスチャ管理
//*/
//=============================================================
public class cChrTexMan
{
    /// <summary>
    /// Size of the buffer Composite1 writes into; each build method sets it to 1024 by 512 before
    /// compositing.
    /// </summary>
    int m_tex_w;
    int m_tex_h;

    /// <summary>
    /// Last texture built by any build method; SaveTex writes this one and returns false while it
    /// is null.
    /// </summary>
    Texture2D m_texDest;

    //-----------------------

    public class cTexInfo1
    {
        /// <summary>
        /// Texture id from MakeTexId; every part id that produces the same id shares this entry and
        /// its one loaded texture.
        /// </summary>
        string m_strTexId;
        /// <summary>
        /// Fixed array of 10 slots; Add refuses further ids once m_count reaches m_capacity instead
        /// of growing it.
        /// </summary>
        int[] m_aPartsIds;
        int m_capacity;
        int m_count;
        /// <summary>
        /// Loaded lazily by GetTex and owned by this entry; RemoveTex destroys it.
        /// </summary>
        Texture2D m_tex;

        public cTexInfo1(int nPartsId)
        {
            m_strTexId = MakeTexId(nPartsId);

            m_count = 0;
            m_capacity = 10;
            m_aPartsIds = new int[m_capacity];
            for (int nCnt = 0; nCnt < m_capacity; nCnt++)
                m_aPartsIds[nCnt] = 0;

            m_aPartsIds[0] = nPartsId;
        }
        /// <summary>
        /// Joins the head key with the first three digits and the fifth and sixth digits of the id,
        /// zero-padded to six places, dropping the fourth digit. For 12345 the padded text is
        /// 012345, giving key_012x45. So 12045 and 12945 map to the same texture. PadLeft does not
        /// truncate, so for longer ids only the first six characters count.
        /// </summary>
        string MakeTexId(int nPartsId)
        {
            string strKey = cChrId.GetHeadKey(nPartsId);

            string strDress = ("" + nPartsId).PadLeft(6, '0');

            string str1 = strDress.Substring(0, 3);
            string str2 = strDress.Substring(4, 2);

            return strKey + "_" + str1 + "x" + str2;
        }
        //----
        public bool IsMatch(int nPartsId)
        {
            // Rebuilds the id text from the candidate on every call, once per entry scanned.
            string strTexId = MakeTexId(nPartsId);
            return (strTexId == m_strTexId);
        }
        public bool Add(int nPartsId)
        {
            if (m_count >= m_capacity)
                return false;

            m_aPartsIds[m_count] = nPartsId;
            m_count++;

            return true;
        }
        public void Dec()
        {
            m_count--;
        }
        /// <summary>
        /// Returns null for an id outside this entry. Otherwise the first matching id to arrive
        /// decides which file LoadTexture reads, and every later matching id gets that same cached
        /// texture.
        /// </summary>
        public Texture2D GetTex(int nPartsId)
        {
            if (!IsMatch(nPartsId))
                return null;

            if (null != m_tex)
                return m_tex;

            m_tex = LoadTexture(nPartsId);

            return m_tex;
        }
        public void RemoveTex()
        {
            GameObject.Destroy(m_tex);
            // Resetting to null makes a later GetTex reload instead of returning the destroyed
            // object.
            m_tex = null;
        }
    };

    //-----------------------

    static List<cTexInfo1> m_listTexs = null;

    /// <summary>
    /// One row per composite slot, each {source x, source y, width, height, destination x,
    /// destination y} in pixels, with y counted from the top edge because CopyRect flips it.
    /// GetIndexArrayByReg picks the rows a part uses. For example, row 5 copies a 256x128 block
    /// from (0,256) of the part texture to (512,256) of the result.
    /// </summary>
    static int[][] c_aTexRect = new int[8][] {
										new int[] { 0,0, 256,256, 512,0 },	// 000 = 下着
										new int[] { 256,0, 256,512, 768,0 },// 001 = 肩
										new int[] { 0,0, 256,512, 0,0 },	// 002 = ボディ
										new int[] { 384,0, 128,256, 384,0 },// 003 = アクセ
										new int[] { 256,256, 256,256, 256,256 },	// 004 = シューズ
										new int[] { 0,256, 256,128, 512,256 },	// 005 = 置物
										new int[] { 0,384, 256,128, 512,384 },	// 006 = 尻、尻尾

										new int[] { 256,0, 128,256, 256,0 }// 007 = 装飾
										};
    //-----------------------

    public static void Init()
    {
        // Creates the shared list once; later calls keep existing entries, so registrations last
        // until RemoveOriginals clears them.
        if (null == m_listTexs)
        {
            m_listTexs = new List<cTexInfo1>();
            m_listTexs.Clear();
        }
    }

    /// <summary>
    /// Does nothing; cached textures are released only by RemoveOriginals.
    /// </summary>
    public static void Finish()
    {
    }
    //--------------------------------------------
    static bool Regist(int nPartsId)
    {
        cTexInfo1 info1;

        // Adds the id to the first entry whose texture id matches, or else starts a new entry.
        // Always reports true, even when Add refuses a full entry.
        foreach (cTexInfo1 sub1 in m_listTexs)
        {
            if (sub1.IsMatch(nPartsId))
            {
                sub1.Add(nPartsId);
                return true;
            }
        }

        info1 = new cTexInfo1(nPartsId);
        m_listTexs.Add(info1);

        return true;
    }
    /// <summary>
    /// Registers every id in array order; since the single-id version always returns true, this one
    /// does too.
    /// </summary>
    public static bool Regist(int[] aPartsIds)
    {
        bool bRet = true;

        foreach (int nPartsId in aPartsIds)
        {
            bRet &= Regist(nPartsId);
        }

        return bRet;
    }
    /// <summary>
    /// Loads or reuses the texture of the first matching entry; gives null if the id was never
    /// registered or its load failed.
    /// </summary>
    static Texture2D Retrieve(int nPartsId)
    {
        foreach (cTexInfo1 sub1 in m_listTexs)
        {
            if (sub1.IsMatch(nPartsId))
            {
                Texture2D tex = sub1.GetTex(nPartsId);
                return tex;
            }
        }
        return null;
    }

    /// <summary>
    /// Maps a region number from cChrId.GetRegId to rows of c_aTexRect: 1 uses rows 0 and 1, 2 uses
    /// rows 2 and 7, and 3 to 6 use the row of the same number. Any other value yields null.
    /// </summary>
    int[] GetIndexArrayByReg(int nRegNum)
    {
        int[] aIdx = null;

        switch (nRegNum)
        {
            case 1: aIdx = new int[] { 0, 1 }; break;
            case 2: aIdx = new int[] { 2, 7 }; break;
            case 3: aIdx = new int[] { 3 }; break;
            case 4: aIdx = new int[] { 4 }; break;
            case 5: aIdx = new int[] { 5 }; break;
            case 6: aIdx = new int[] { 6 }; break;
        }

        return aIdx;
    }
    //-----------------------

    public static void CopyRect(Color32[] dstbuf, int dw, int dh, int dx, int dy,
                                    Color32[] srcbuf, int sw, int sh, int cx, int cy, int cw, int ch)
    {
        int i, j;
        int dp;
        int sp;
        int srow;
        int drow;

        // GetPixels32 buffers start at the bottom row, so the top-based dy and cy become
        // bottom-based indexes of the rectangle's top row. Each pass below then steps one row down
        // by subtracting the width. With dh 512 and dy 0, the first written row is 511, and after
        // 128 rows the last is 384.
        dy = dh - 1 - dy;
        cy = sh - 1 - cy;

        srow = cy * sw + cx;
        drow = dy * dw + dx;
        // No bounds are checked, so the rectangle must fit inside both buffers or the indexing
        // throws IndexOutOfRangeException.
        for (j = 0; j < ch; j++)
        {
            sp = srow;
            dp = drow;
            for (i = 0; i < cw; i++)
            {
                dstbuf[dp] = srcbuf[sp];
                dp++; sp++;
            }
            srow -= sw;
            drow -= dw;
        }
    }
    //-----

    bool Composite1(Color32[] colBuff, Texture2D texSrc, int nPartsType)
    {
        Color32[] srcBuff;

        // Fetches the whole source buffer on each call, so a part using two rows fetches it twice.
        // The texture must be readable for GetPixels32.
        srcBuff = texSrc.GetPixels32();

        int[] aTexRect = c_aTexRect[nPartsType];

        int sx;
        int sy;
        int sw;
        int sh;

        int dx;
        int dy;
        int cw;
        int ch;

        sx = aTexRect[0];
        sy = aTexRect[1];
        cw = aTexRect[2];
        ch = aTexRect[3];

        sw = texSrc.width;
        sh = texSrc.height;

        dx = aTexRect[4];
        dy = aTexRect[5];

        // Source size comes from the texture itself, destination size from m_tex_w and m_tex_h,
        // which the caller must set first. Always returns true.
        CopyRect(colBuff, m_tex_w, m_tex_h, dx, dy, srcBuff, sw, sh, sx, sy, cw, ch);

        return true;
    }
    //----------
    //------------
    public IEnumerator BuildTextureAsync(int[] aPartsIds, Texture2D texInner, Texture2D texHair)
    {
        Texture2D texSrc = null;
        Texture2D texDest = null;

        Color32[] colBuff = null;
        Color32[] srcBuff = null;

        int sw;
        int sh;

        // Registers the ids before compositing so that Retrieve finds an entry for each.
        Regist(aPartsIds);

        // Fixes the result at 1024x512 and records the size for Composite1.
        int tw = m_tex_w = 1024;
        int th = m_tex_h = 512;

        texDest = new Texture2D(tw, th, TextureFormat.ARGB32, false);
        // colBuff is the working buffer; nothing reaches texDest until SetPixels32 and Apply at
        // the end.
        colBuff = texDest.GetPixels32(0);

        //-----

        if (null != texInner)
        {
            sw = texInner.width;
            sh = texInner.height;
            srcBuff = texInner.GetPixels32(0);

            // Copies the whole inner texture into the top-left corner of the result.
            CopyRect(colBuff, tw, th, 0, 0, srcBuff, sw, sh, 0, 0, sw, sh);
        }
        if (null != texHair)
        {
            sw = texHair.width;
            sh = texHair.height;

            srcBuff = texHair.GetPixels32(0);

            // Places the hair at x equal to its own width, so a 256-wide hair texture lands in
            // columns 256 to 511, starting at the top edge.
            CopyRect(colBuff, tw, th, sw, 0, srcBuff, sw, sh, 0, 0, sw, sh);
        }

        //-------

        int nCnt1;
        int n1;

        //-------

        int[] aIdxAry = null;

        //--------
        nCnt1 = aPartsIds.Length;
        // Parts are drawn in array order, so a later part overwrites an earlier one where their
        // rectangles overlap. A part whose texture fails to load is logged and skipped.
        for (n1 = 0; n1 < nCnt1; n1++)
        {
            int nPartsId = aPartsIds[n1];

            texSrc = Retrieve(nPartsId);
            if (null == texSrc)
            {
                Debug.LogError("error : load texture failed. parts-id:" + nPartsId);
                continue;
            }

            int nRegNum = cChrId.GetRegId(nPartsId);
            aIdxAry = GetIndexArrayByReg(nRegNum);

            int nCnt2 = aIdxAry.Length;
            for (int n2 = 0; n2 < nCnt2; n2++)
            {
                int nIdx = aIdxAry[n2];
                bool bChk = Composite1(colBuff, texSrc, nIdx);

                if (false == bChk)
                {
                    Debug.LogError("composite texture failed. parts." + nPartsId);
                }
                // Waits one frame after each rectangle, spreading the copying over several frames.
                yield return null;
            }
        }
        //----------

        texDest.SetPixels32(colBuff, 0);
        texDest.Apply();

        m_texDest = texDest;

        // The last value yielded is the finished texture, so a caller stepping the enumerator can
        // read it from Current.
        yield return texDest;

    }
    //---------------
    //------------
    public Texture2D BuildTexture(int[] aPartsIds, Texture2D texInner, Texture2D texHair)
    {
        bool bRet;
        int sw;
        int sh;

        Texture2D texSrc = null;
        Texture2D texDest = null;

        Color32[] colBuff = null;
        Color32[] srcBuff = null;

        // Runs the same steps as BuildTextureAsync in one call, without yielding.
        Regist(aPartsIds);


        int tw = m_tex_w = 1024;
        int th = m_tex_h = 512;

        texDest = new Texture2D(tw, th, TextureFormat.ARGB32, false);
        colBuff = texDest.GetPixels32(0);

        //-----

        if (null != texInner)
        {
            sw = texInner.width;
            sh = texInner.height;
            srcBuff = texInner.GetPixels32(0);

            CopyRect(colBuff, tw, th, 0, 0, srcBuff, sw, sh, 0, 0, sw, sh);
        }
        if (null != texHair)
        {
            sw = texHair.width;
            sh = texHair.height;

            srcBuff = texHair.GetPixels32(0);

            CopyRect(colBuff, tw, th, sw, 0, srcBuff, sw, sh, 0, 0, sw, sh);
        }

        //-------

        int nCnt1;
        int n1;

        //-------

        int[] aIdxAry = null;

        //--------
        nCnt1 = aPartsIds.Length;
        for (n1 = 0; n1 < nCnt1; n1++)
        {
            int nPartsId = aPartsIds[n1];

            texSrc = Retrieve(nPartsId);
            if (null == texSrc)
            {
                Debug.LogError("error : load texture failed. parts-id:" + nPartsId);
                continue;
            }

            int nRegNum = cChrId.GetRegId(nPartsId);
            aIdxAry = GetIndexArrayByReg(nRegNum);

            int nCnt2 = aIdxAry.Length;
            for (int n2 = 0; n2 < nCnt2; n2++)
            {
                int nIdx = aIdxAry[n2];
                bRet = Composite1(colBuff, texSrc, nIdx);

                if (false == bRet)
                {
                    Debug.LogError("composite texture failed. parts." + nPartsId);
                }
            }
        }

        //----------

        texDest.SetPixels32(colBuff, 0);
        texDest.Apply();

        m_texDest = texDest;

        return texDest;

    }

    /// <summary>
    /// Joins the caches directory from FileManager and the file name with a forward slash.
    /// </summary>
    public static string MakeTexPath(string strFile)
    {
        FileManager a_rFileMgr = SingletonFactory<FileManager>.getInstance(false);

        string path = a_rFileMgr.getCachesDirName();
        string str = path + "/" + strFile;

        return str;
    }
    //----------
    public bool SaveTex(int nUniqueId)
    {
        bool bRet = true;

        if (null == m_texDest)
            return false;

        // Names the file after the unique id; for 42 this is uni_42.png.
        string strFile = "uni_" + nUniqueId + ".png";
        string strPath = MakeTexPath(strFile);
        Debug.Log("save : " + strPath);

        byte[] bytesData = m_texDest.EncodeToPNG();
        // Only IOException is caught; other exceptions from WriteAllBytes reach the caller.
        try
        {
            File.WriteAllBytes(strPath, bytesData);
        }
        catch (IOException ex)
        {
            Debug.LogError("SaveTex() error : " + ex.ToString());
            bRet = false;
        }

        return bRet;
    }

    public static bool SaveTextureLocal(Texture2D tex0, string strPath)
    {
        bool bRet = true;

        if (null == tex0)
            return false;

        Debug.Log("save-tex : " + strPath);

        byte[] bytesData = tex0.EncodeToPNG();
        try
        {
            // Keeps only the text after the last slash. SecureSaveData picks the folder from the
            // LibraryCaches target, so any folders in strPath are ignored.
            string[] aPath = strPath.Split('/');
            string strFileName = aPath[aPath.Length - 1];

            SecureSaveData.binarySave(strFileName, bytesData, SecureSaveData.eTargetDir.LibraryCaches);
        }
        catch (IOException ex)
        {
            Debug.LogError("SaveTextureLocal() error : " + ex.ToString());
            bRet = false;
        }

        return bRet;
    }

    public static bool SaveTexture(Texture2D tex0, string strPath)
    {
        bool bRet = true;

        if (null == tex0)
            return false;

        Debug.Log("save-tex : " + strPath);

        byte[] bytesData = tex0.EncodeToPNG();
        try
        {
            // Unlike SaveTextureLocal, writes to strPath exactly as given.
            File.WriteAllBytes(strPath, bytesData);
        }
        catch (IOException ex)
        {
            Debug.LogError("SaveTexture() error : " + ex.ToString());
            bRet = false;
        }

        return bRet;
    }
    //--------------

    public void RemoveOriginals()
    {
        // Destroys every cached part texture and empties the shared static list. Every cChrTexMan
        // loses its registrations, and ids must be registered again before the next build.
        foreach (cTexInfo1 info1 in m_listTexs)
        {
            info1.RemoveTex();
        }
        m_listTexs.Clear();
        System.GC.Collect();
    }

    public static Texture2D LoadResTex(string strPath)
    {
        Texture2D tex = null;

        // The as cast gives null when the path is missing or the asset is not a Texture2D.
        tex = Resources.Load(strPath, typeof(Texture2D)) as Texture2D;

        return tex;
    }

    public static Texture2D LoadTexture(int nPartsId)
    {
        Texture2D tex = null;

        string strDressName = cChrId.GetPartsDir(nPartsId);
        string strKey = cChrId.GetHeadKey(nPartsId);
        string strDressFile = cChrId.GetTopIdStr(nPartsId);

        string strChrName;
        string strFileName;
        FactoryAssetFromAssetBundle<Texture2D> cLoader = new FactoryAssetFromAssetBundle<Texture2D>();

        // Both the bundle name and the file name inside the bundle come from the part id.
        strChrName = cFilename.MakeBundleName_Dress(nPartsId);
        strFileName = cChrId.MakeTexFilename(nPartsId);
        Debug.Log("--- bundle {0} : {1}", strChrName, strFileName);

        tex = cLoader.load(strChrName, strFileName);

        if (null == tex)
            return null;

        // Returns a copy so that destroying it in RemoveTex leaves the bundle asset intact; a null
        // load returns null, as the wet version does.
        return UnityEngine.Object.Instantiate(tex) as Texture2D;
    }

    /// <summary>
    /// Works like LoadTexture but reads the wet file name and logs an error on failure. The copy is
    /// stored in no cTexInfo1 entry, so RemoveOriginals does not destroy it.
    /// </summary>
    public static Texture2D LoadWetTexture(int nPartsId)
    {
        Texture2D tex = null;

        string strDressName = cChrId.GetPartsDir(nPartsId);
        string strKey = cChrId.GetHeadKey(nPartsId);
        string strDressFile = cChrId.GetTopIdStr(nPartsId);

        string strChrName;
        string strFileName;
        FactoryAssetFromAssetBundle<Texture2D> cLoader = new FactoryAssetFromAssetBundle<Texture2D>();

        strChrName = cFilename.MakeBundleName_Dress(nPartsId);
        strFileName = cChrId.MakeWetTexFilename(nPartsId);
        Debug.Log("--- bundle {0} : {1}", strChrName, strFileName);

        tex = cLoader.load(strChrName, strFileName);

        if (null == tex)
        {
            Debug.LogError("cannot load wet-texture. bundle:" + strChrName + " file:" + strFileName);
            return null;
        }

        return UnityEngine.Object.Instantiate(tex) as Texture2D;
    }

    /// <summary>
    /// Collects inventory dress info for the requested ids, keyed by id. Zero ids are skipped, and
    /// when several list entries share an ItemNo, the first one is kept.
    /// </summary>
    Dictionary<int, cPartsInfo> GetPartsInfo(int[] aPartsIds)
    {
        int n1;
        int nCnt1;

        //----------カキコパラメータ確認----------
        List<cPartsInfo> listPartsInfo = cInvItem.GetManager().GetDressInfoDetailList();
        Dictionary<int, cPartsInfo> dicPartsInfo = new Dictionary<int, cPartsInfo>();
        nCnt1 = aPartsIds.Length;
        {
            dicPartsInfo.Clear();
            foreach (cPartsInfo info1 in listPartsInfo)
            {
                int nPartsId = (int)info1.ItemNo;
                for (n1 = 0; n1 < nCnt1; n1++)
                {
                    if (0 == aPartsIds[n1])
                        continue;

                    if (aPartsIds[n1] == nPartsId && false == dicPartsInfo.ContainsKey(nPartsId))
                    {
                        dicPartsInfo.Add(nPartsId, info1);
                    }
                }
            }
        }

        return dicPartsInfo;
    }
    //----------
    public Texture2D BuildWetTexture(int[] aPartsIds, Texture2D texInner, Texture2D texHair)
    {
        bool bRet, bWettedTex;
        int sw;
        int sh;

        cPartsInfo info1 = null;

        Texture2D texSrc = null;
        Texture2D texDest = null;

        Color32[] colBuff = null;
        Color32[] srcBuff = null;

        //----------カキコパラメータ確認----------
        Dictionary<int, cPartsInfo> dicPartsInfo = GetPartsInfo(aPartsIds);

        Regist(aPartsIds);

        int tw = m_tex_w = 1024;
        int th = m_tex_h = 512;

        texDest = new Texture2D(tw, th, TextureFormat.ARGB32, false);
        colBuff = texDest.GetPixels32(0);

        //-----

        if (null != texInner)
        {
            sw = texInner.width;
            sh = texInner.height;
            srcBuff = texInner.GetPixels32(0);

            CopyRect(colBuff, tw, th, 0, 0, srcBuff, sw, sh, 0, 0, sw, sh);
        }
        if (null != texHair)
        {
            sw = texHair.width;
            sh = texHair.height;

            srcBuff = texHair.GetPixels32(0);

            CopyRect(colBuff, tw, th, sw, 0, srcBuff, sw, sh, 0, 0, sw, sh);
        }

        //-------

        int nCnt1;
        int n1;

        //-------

        int[] aIdxAry = null;

        //--------
        nCnt1 = aPartsIds.Length;
        for (n1 = 0; n1 < nCnt1; n1++)
        {
            int nPartsId = aPartsIds[n1];

            bWettedTex = false;

            if (dicPartsInfo.ContainsKey(nPartsId))
            {
                info1 = dicPartsInfo[nPartsId];
                bWettedTex = info1.hasWetTex;
            }
            // Loads a fresh wet texture when the part's info says it has one, otherwise uses the
            // cached normal texture through Retrieve. Both cases composite into the same region
            // rows.
            if (bWettedTex)
            {
                texSrc = LoadWetTexture(nPartsId);
                if (null == texSrc)
                {
                    Debug.LogError("error : load wet-texture failed. parts-id:" + nPartsId);
                    continue;
                }
            }
            else
            {
                texSrc = Retrieve(nPartsId);
                if (null == texSrc)
                {
                    Debug.LogError("error : load texture failed. parts-id:" + nPartsId);
                    continue;
                }
            }
            int nRegNum = cChrId.GetRegId(nPartsId);
            aIdxAry = GetIndexArrayByReg(nRegNum);

            int nCnt2 = aIdxAry.Length;
            for (int n2 = 0; n2 < nCnt2; n2++)
            {
                int nIdx = aIdxAry[n2];
                bRet = Composite1(colBuff, texSrc, nIdx);

                if (false == bRet)
                {
                    Debug.LogError("composite texture failed. parts." + nPartsId);
                }
            }
        }

        //----------

        texDest.SetPixels32(colBuff, 0);
        texDest.Apply();

        m_texDest = texDest;

        return texDest;

    }
}
