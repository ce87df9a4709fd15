/*
 * Holds game time frozen and, on each frame while play is true, lets time run at speed for that
 * frame. On every (skip+1)-th such frame the attached camera renders into an offscreen texture,
 * Capture reads it back and writes it as a numbered PNG under path. Start must run first, since it
 * builds the render texture and readback texture.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// Example for users to set up an animation scene where each 
// new animation snapshot is dumped to a PNG file.
[RequireComponent(typeof(Camera))]
public class AnimToPictures : MonoBehaviour
{
  [RangeAttribute(0.1f, 2.0f)]
  public float scaleFrame = 0.5f;
  public bool  play = true;

  private bool  _step;
  private int   _frame;
  private string _file_path;
  private int    _skips;
  private RenderTexture _rt;
  private Texture2D     _tex;
  private Camera        _cam;
  
  public string path = "./stickers/anim_pers1/pers";
  public float  speed = 1.0f;
  [RangeAttribute(0, 5)]
  public int    skip = 3;

  private int   _tex_width = 300;
  private int   _tex_height = 300;

  void Start() {
    Time.timeScale = 0.0f;
    _cam = this.gameObject.GetComponent<Camera>();
    
    // Pixel size comes from world units: orthographicSize 300, scaleFrame 0.5 and aspect 1.5 give
    // 300 by 450.
    float height = scaleFrame*2.0f*_cam.orthographicSize;
    float width = _cam.aspect*height;
    
    _tex_height = (int)height;
    _tex_width = (int)width;
    
    _rt = new RenderTexture (_tex_width, _tex_height, 24, RenderTextureFormat.ARGB32);
    _tex = new Texture2D (_tex_width, _tex_height, TextureFormat.ARGB32, false);
 
  }

  void Update()
  {
    // Ensure we only render one frame.
    Time.timeScale = 0.0f;
    _file_path = null;
    if(play)      _step = true;
    // Not stepping, in conmplete pause mode.
    if(!_step)    return;
    _step = false;
    Time.timeScale = speed;
    // With skip 3, one frame is saved and the next three are skipped, so every fourth frame is
    // written.
    if(_skips <= 0)
    {
      // Frame 7 becomes "./stickers/anim_pers1/pers_007.png".
      _file_path = path + "_" + String.Format("{0:000}", _frame) + ".png";
      _cam.targetTexture = _rt;
      _cam.Render ();
      Capture();
      // Cleared so the camera draws to the screen again.
      _cam.targetTexture = null;
      ++_frame;
      _skips = skip;
    }
    else
      --_skips;
  }

  void Capture()
  {
    if(_file_path == null)      return;
    String dir = Path.GetDirectoryName(_file_path);
    if(!Directory.Exists(dir))
      Directory.CreateDirectory(dir);
    // ReadPixels copies from the active render texture, so it is set before the copy and cleared
    // after.
    RenderTexture.active = _rt;
    _tex.ReadPixels (new Rect (0,0, _tex_width, _tex_height),0,0);
    Byte[] bytes;
    bytes = _tex.EncodeToPNG();
    RenderTexture.active = null;
    File.WriteAllBytes(_file_path, bytes);
    Debug.Log(_file_path);
  }

  void OnDestroy()
  {
    Destroy(_rt);
    Destroy(_tex);
  }
}
