/*
 * Read-only display data for one sale panel, filled through the nested Builder. The constructor
 * takes the text fields and an optional costume record. setCharacterImgPath adds the equipped
 * character's master id, and build copies everything into the private constructor. If
 * setCharacterImgPath is not called, characterImgId stays 0, which EquipSalePanel reads as no
 * portrait.
 */
using UnityEngine;

public class SalePanelData
{
    public enum SALE_TYPE { ACCESSORY, COSTUME };
    public string name { get; private set; }
    public string info { get; private set; }
    public string sale { get; private set; }
    public string itemImgId { get; private set; }
    public int characterImgId { get; private set; }
    public TrnUserCostume _userCosData { get; private set; }

    private SalePanelData(Builder builder)
    {
        name = builder.name;
        sale = builder.sale;
        info = builder.info;
        itemImgId = builder.itemImgId;
        characterImgId = builder.characterImgId;
        if (builder._userCosData != null)
        {
            _userCosData = builder._userCosData;
        }
    }

    public class Builder
    {
        public string name { get; private set; }
        public string info { get; private set; }
        public string sale { get; private set; }
        public string itemImgId { get; private set; }
        public TrnUserCostume _userCosData { get; private set; }

        public int characterImgId { get; private set; }


        public Builder(string name, string info, string sale, string itemImgId, TrnUserCostume cosData = null)
        {
            this.name = name;
            this.info = info;
            this.sale = sale;
            this.itemImgId = itemImgId;
            _userCosData = cosData;
        }

        /// <summary>
        /// Returns the builder itself, so the call can be chained before build.
        /// </summary>
        public Builder setCharacterImgPath(int characterImgId)
        {
            this.characterImgId = characterImgId;
            return this;
        }

        public SalePanelData build()
        {
            return new SalePanelData(this);
        }
    }
}
