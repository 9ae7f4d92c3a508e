/*
 * Holds text, frame and checkpoint references for one chapter entry, with no behaviour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
  public class ChapterItem : MonoBehaviour
  {
    public Text Points;
    public Text Caption;
    public Text Stage;
    public RectTransform Frame;
		public List<CheckpointItem> CheckpointItems;
  }
}
