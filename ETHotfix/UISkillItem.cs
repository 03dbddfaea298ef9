/*
 * Wraps one skill cell. The constructor finds the Kuan, Icon and Qua children and the cell's
 * Button, sets the icon sprite and quality text from the config, and copies the config weight.
 * Show and Hide toggle the cell, and SetChild places another transform inside it.
 */
using UnityEngine;
using UnityEngine.UI;
using ETModel;

namespace ETHotfix
{
	public class UISkillItem
	{
        public GameObject gameObject;
	    private Image kuanImg;
	    public Image iconImg;
	    public int weight;
	    private Button btn;

	    public SkillCfg cfg;
        public UISkillItem(GameObject gameObject, SkillCfg cfg)
	    {
	        this.gameObject = gameObject;
	        this.cfg = cfg;
            weight = cfg.Weight;
            this.kuanImg = gameObject.transform.Find("Kuan").GetComponent<Image>();
	        this.iconImg = gameObject.transform.Find("Icon").GetComponent<Image>();
	        iconImg.sprite = ImageFactory.Create(ImageFactory.Skill, cfg.SkillImg);
	        Text txt = gameObject.transform.Find("Qua").GetComponent<Text>();
	        txt.text = Game.Scene.GetComponent<BinaryComponent>().GetSkillQua(cfg.Quality);
	        btn =  gameObject.GetComponent<Button>();
	    }

	    public void SetChild(Transform child)
	    {
	        // Local position and scale are reset after reparenting so the child sits centered in
	        // the cell at its own size.
	        child.SetParent(gameObject.transform);
            child.transform.localPosition = Vector3.zero;
	        child.transform.localScale = Vector3.one;
        }

        public void Show()
	    {
	        gameObject.SetActive(true);
	    }

	    public void Hide()
	    {
	        gameObject.SetActive(false);
	    }

	    /// <summary>
	    /// The constructor reads cfg.Weight, so it needs a non-null config. This returns true only
	    /// if the public cfg field is set to null afterwards.
	    /// </summary>
	    public bool IsEmpty()
	    {
	        return cfg == null;
        }

	    public void OnClick()
	    {
	        
	    }

	    public void OnUpClick()
	    {
	        
	    }

    }
}
