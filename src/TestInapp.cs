/*
 * A manual in-app purchase screen. Start instantiates the Purchaser prefab from Resources. Check
 * reports whether the purchaser is initialized, full or demo. Buy reports a restored purchase, or
 * starts a full-version purchase and updates the label only on success.
 */
using KarmaFramework;
using UnityEngine;
using UnityEngine.UI;

public class TestInapp : MonoBehaviour
{
    public Text ResultLabel;
    public Text ProductsLabel;
    public Text BuyResult;
    
    private Purchaser _purchaser;
	void Start (){
	    _purchaser = Instantiate(Resources.Load<Purchaser>("Prefabs/Misc/Purchaser")).GetComponent<Purchaser>();
	}

    public void Check()
    {
        if (_purchaser.Initialized)
        {
            if (_purchaser.HasFullVersion())
            {
                ResultLabel.text = "full version";
            }
            else
            {
                ResultLabel.text = "demo";
            }
        }
        else
        {
            ResultLabel.text = "purchaser not init";
        }
    }

    public void Buy()
    {
        if (_purchaser.HasFullVersion())
        {
            BuyResult.text = "Success restore buy";
        }
        else
        {
            BuyResult.text = "Buy in progress";
            // Only a success callback is passed; the second argument is null, so the label keeps
            // "Buy in progress" if the purchase does not succeed.
            _purchaser.BuyFullVersion(()=> { BuyResult.text = "Success buy"; },null);
        }
    }
}
