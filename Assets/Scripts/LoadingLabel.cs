/*
 * Shows a blinking loading text. Create builds it from a prefab and styles it, but keeps it
 * hidden. Start waits for GameSystem.inst, then shows it under the bottom-left anchor. Update
 * pulses its alpha.
 */
using UnityEngine;
using System.Collections;

public class LoadingLabel : MonoBehaviour
{
    UILabel label;

    public static LoadingLabel Create()
    {
        var go = NGUITools.AddChild(null, Resources.Load("Prefabs/UI/Parts/LoadingLabel") as GameObject);
        var label = go.GetComponent<UILabel>();
        var loadingLabel = label.gameObject.AddComponent<LoadingLabel>();
        loadingLabel.Init(label);
        label.enabled = false;
        go.transform.localScale = new Vector3(30f, 30f, 1f);
        go.transform.localPosition = new Vector3(25f, 25f, 0f);

        return loadingLabel;
    }

    public void Init(UILabel in_label)
    {
        label = in_label;
        label.text = StringTable.GetStringTable(StringTable.TableData.MultiLang_Key);
        label.pivot = UIWidget.Pivot.BottomLeft;
        label.effectStyle = UILabel.Effect.Shadow;
        label.effectColor = Color.black;
    }

    IEnumerator Start()
    {
        yield return new WaitWhile(() => !GameSystem.inst);

        label.enabled = true;

        // Passing false keeps the local scale of 30 and position of 25,25, so they now apply
        // relative to the anchor.
        transform.SetParent(GameSystemBase.AnchorBottomLeft.transform, false);
    }

	private void Update()
    {
		// PingPong swings alpha between 0 and 1 every second; for example, time 1.3 gives 0.7 and
		// time 2.0 gives 0.
		label.alpha = Mathf.PingPong( Time.time, 1f );
	}
}
