/*
 * Queues files for upload in 1 MiB pieces and sends them strictly one at a time. Each piece's
 * success callback removes that piece and sends the next. When a file has no pieces left, it is
 * dropped and the next queued file starts. On failure the whole file, with its remaining pieces,
 * moves to breakFileList and the queue moves on. All state is static, so callers add files with
 * AddUploadFile and then call InitUploadFile.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

public class BreakPointUtil
{
    public static List<UploadFile> loadingfileList = new List<UploadFile>();
    public static List<UploadFile> breakFileList = new List<UploadFile>();

    static int sectionSize;
    /// <summary>
    /// 给断点上传添加一个文件
    /// </summary>
    /// <param name="path">文件路径</param>
    public static void AddUploadFile(string path)
    {
        List<Section> sectionList = new List<Section>();
        // The whole file is read into memory; if reading throws, nothing is queued.
        byte[] bytes = File.ReadAllBytes(path);
        //这里的切片大小暂时设置为 1048576 字节（1M）
        sectionSize = 1048576;
        int allLength = bytes.Length;
        //如果文件比较小，就不分片啦
        if (allLength <= sectionSize)
        {
            // An empty file still gets one section, 0-0/0.
            Section section = new Section
            {
                index = 0,
                minIndex = 0,
                maxIndex = allLength,
                allLength = allLength,
                bytes = bytes
            };
            sectionList.Add(section);
        }
        else
        {
            //算出总共的段数
            int count = (allLength - 1) / sectionSize + 1;
            for (int i = 0; i < count; i++)
            {
                //如果是最后一段，那就是剩下的那些
                byte[] sectionBytes;
                if (i == count - 1)
                {
                    sectionBytes = new byte[allLength - (i * sectionSize)];
                }
                else
                {
                    sectionBytes = new byte[sectionSize];
                }
                //添加文件
                int sectionStart = sectionSize * i;
                for (int a = sectionStart; a < sectionStart + sectionBytes.Length; a++)
                {
                    sectionBytes[a - sectionStart] = bytes[a];
                }

                Section section = new Section
                {
                    index = i,
                    minIndex = sectionStart,
                    maxIndex = sectionStart + sectionBytes.Length,
                    allLength = allLength,
                    bytes = sectionBytes
                };
                sectionList.Add(section);
            }
        }
        // The hash covers the whole content and is sent with every piece.
        string fileMd5 = Md5Hash.GetMd5Hash(bytes);
        loadingfileList.Add(new UploadFile
        {
            url = path,
            md5 = fileMd5,
            state = "waiting",
            sections = sectionList
        });
    }
    /// <summary>
    /// 移除一个上传切片
    /// </summary>
    /// <param name="_file"></param>
    static public void RemoveSections(UploadFile _file, Section _section)
    {
        _file.sections.Remove(_section);
    }
    /// <summary>
    /// 移除一个断点上传文件，如果全部切片都上传完了
    /// </summary>
    /// <param name="_file"></param>
    static public void RemoveFile(UploadFile _file)
    {
        // A file that still has pieces stays queued.
        if (_file.sections.Count == 0)
        {
            loadingfileList.Remove(_file);
        }
    }
    static bool uploading = false;
    /// <summary>
    /// 开始断点上传
    /// </summary>
    static public void InitUploadFile()
    {
        // A call made while the chain is running is ignored; files added meanwhile are still
        // reached, because the queue is read afresh after every file.
        if (uploading)
        {
            return;
        }
        uploading = true;
        StartUploadFile();
    }
    /// <summary>
    /// 开始上传队列里的第1位
    /// </summary>
    static private void StartUploadFile()
    {
        if (loadingfileList.Count > 0)
        {
            UploadFile _file = loadingfileList[0];
            Debug.Log(string.Format("文件{0}开始上传", _file.url));
            // A file with no pieces is skipped without any request.
            if (_file.sections.Count == 0)
            {
                RemoveFile(_file);
                StartUploadFile();
                return;
            }
            UploadSection(_file);
        }
        else
        {
            // The flag is cleared only once the queue is empty, so a later InitUploadFile can
            // start again.
            uploading = false;
            Debug.Log("文件上传完了");
        }
    }
    /// <summary>
    /// 上传一个切片
    /// </summary>
    static private void UploadSection(UploadFile _file)
    {
        UploadItemFile(_file, () =>
       {
           // This relies on the piece just sent still being first in the list.
           Section _section = _file.sections[0];
           RemoveSections(_file, _section);
           if (_file.sections.Count == 0)
           {
               RemoveFile(_file);
               StartUploadFile();
               return;
           }
           UploadSection(_file);
       }, () =>
       {
           Debug.Log(_file.url + ",文件断开上传了");
           _file.state = "breaked";
           // Pieces already sent were removed, so the file keeps only what remains unsent.
           breakFileList.Add(_file);
           loadingfileList.Remove(_file);
           StartUploadFile();
       });
    }
    /// <summary>
    /// 上传上传队列里的第1位
    /// </summary>
    /// <param name="_file"></param>
    /// <param name="Success"></param>
    /// <param name="Fail"></param>
    static private void UploadItemFile(UploadFile _file, Action Success, Action Fail)
    {
        Section _section = _file.sections[0];
        Debug.Log(_file.url + "," + string.Format("{0}-{1}/{2}", _section.minIndex, _section.maxIndex, _section.allLength));
        // The range string is "min-max/total" with max the last byte, for example "1048576-2097151/2500000".
        Server.UploadCropping(_file.md5, string.Format("{0}-{1}/{2}", _section.minIndex, _section.maxIndex - 1, _section.allLength), _section.bytes, null, delegate (ResultInfo<Cropping> _res)
        {
            //处理获取Cropping逻辑
            Debug.Log(string.Format("{0}-{1}/{2}", _section.minIndex, _section.maxIndex, _section.allLength) + "上传完毕，" + LitJson.JsonMapper.ToJson(_res.data));
            if (Success != null)
            {
                Success();
            }
        }, delegate (string _fail)
        {
            // The failure message itself is discarded.
            if (Fail != null)
            {
                Fail();
            }
        });
    }
}
/// <summary>
/// 上传队列的文件
/// </summary>
public class UploadFile
{
    /// <summary>
    /// Holds the local path given to AddUploadFile.
    /// </summary>
    public string url;
    public string md5;
    /// <summary>
    /// Set to "waiting" when queued and to "breaked" after a failed piece.
    /// </summary>
    public string state;
    public List<Section> sections;
}
