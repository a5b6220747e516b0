/*
 * Loads each game configuration table when the instance is constructed and keeps it in a public
 * dictionary keyed by int for other code to read. Each table comes from XMLParser.ParserXML called
 * with a table name such as "Stage" or "SupplyBox".
 */
using System.Collections.Generic;

public class XmlTool : ClassInstanceBase<XmlTool> {
    /// <summary>
    /// These empty dictionaries are replaced by the loaded ones in the constructor.
    /// </summary>
    public Dictionary<int, SignModel> signConfig = new Dictionary<int, SignModel>();
    public Dictionary<int, StageModel> stageConfig = new Dictionary<int, StageModel>();
    public Dictionary<int, RoleModel> roleConfig = new Dictionary<int, RoleModel>();
    public Dictionary<int, RoleGroupModel> roleGroupConfig = new Dictionary<int, RoleGroupModel>();
    public Dictionary<int, TaskModel> taskConfig = new Dictionary<int, TaskModel>();
    public Dictionary<int, EquipModel> equipConfig = new Dictionary<int, EquipModel>();
    public Dictionary<int, SupplyModel> supplyConfig = new Dictionary<int, SupplyModel>();
    public Dictionary<int, PayCardModel> payCardConfig = new Dictionary<int, PayCardModel>();

    /// <summary>
    /// Every construction parses all eight tables.
    /// </summary>
    public XmlTool() {
        LoadAllConfigs();
    }

    /// <summary>
    /// 加载所有配置
    /// </summary>
    private void LoadAllConfigs() {
        signConfig = LoadingXML<SignModel>("Sign");
        stageConfig = LoadingXML<StageModel>("Stage");
        roleConfig = LoadingXML<RoleModel>("Role");
        roleGroupConfig = LoadingXML<RoleGroupModel>("RoleGroup");
        taskConfig = LoadingXML<TaskModel>("Task");
        equipConfig = LoadingXML<EquipModel>("Equip");
        supplyConfig = LoadingXML<SupplyModel>("SupplyBox");
        payCardConfig = LoadingXML<PayCardModel>("PayCard");
    }

    /// <summary>
    /// 加载配置并生成一个字典
    /// </summary>
    /// <param name="xmlName"></param>
    private Dictionary<int, T> LoadingXML<T>(string xmlName) {
        return XMLParser.ParserXML<T>(xmlName);
    }
}
