using System;
using System.Collections;
using System.Data;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Service;
using VALSANO.Web.SmartBudget.KSBase;
using ClientLogger = VALSANO.Web.SmartBudget.PelneNo.ClientLogger;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
  /// <summary>
  /// Класс, описывающий документ "Счета прочих организаций".
  /// </summary>
  public class OtherOrgDocument : Document
  {    
    /// <summary>
    /// Алиас аналитики "Наименование организации".
    /// </summary>
    private const string aliasNum = "10";    
    
    /// <summary>
    /// Признак того, что происходит сохрание.
    /// </summary>
    private bool m_saveMode;    
    
    /// <summary>
    /// Конструктор. Инициализирует новый экземпляр класса OtherOrgDocument.
    /// </summary>
    /// <param name="schema">Схема, задающая формат документа.</param>
    /// <param name="link">Ссылка на документ.</param>
    /// <param name="documentsList">Список документов.</param>    
    public OtherOrgDocument(Interfaces.IDocumentSchema schema,
      string link, Interfaces.IDocumentList documentsList)      
      : base(schema, link, documentsList)
    { }
    
    
    /// <summary>
    /// Событие, вызываемое перед сохранением на сервере.
    /// </summary>
    protected override void PrepareServerSave()
    {
      m_saveMode = true;      
    }        
    
    /// <summary>
    /// Возвращает таблицу для сохранения на сервере по ее алиасу.
    /// </summary>
    /// <param name="alias">Алиас таблицы.</param>
    /// <returns>Таблица данных.</returns>
    protected override DataTable GetSaveTable(string alias)
    {
      // m_saveMode is raised in PrepareServerSave and dropped right after the base save, so
      // loading or other reads never see the emptied table.
      if (m_saveMode && alias.Equals(aliasNum))
      {
        // A copy is cleared instead of the document's own table, so the local account rows survive
        // the save and can be read back afterwards.
        DataTable dt = GetDataTableCopy(alias);
        dt.Rows.Clear(); // убираем строки
        // AcceptChanges after Clear leaves the copy with no rows marked deleted, so the server
        // receives an empty table, not a list of deletions.
        dt.AcceptChanges();
        return dt;
      }
      // The table holding the account rows (alias "10") is returned emptied only while m_saveMode
      // is set; every other table and every other call is returned as it is.
      return m_documentValues.Tables[alias];
    }
    
    /// <summary>
    /// Возвращает таблицу для сохранения на сервере по ее порядковому номеру.
    /// </summary>
    /// <param name="num">Номер таблицы.</param>
    /// <returns>Таблица данных.</returns>
    protected override DataTable GetSaveTable(int num)
    {
      // The numeric overload compares against the same alias parsed as a number; numbers here
      // count from 1, as the fallback's num - 1 shows.
      if (m_saveMode && int.Parse(aliasNum) == num)
      {
        DataTable dt = GetDataTableCopy(num);
        dt.Rows.Clear(); // убираем строки
        dt.AcceptChanges();
        return dt;
      }
      return m_documentValues.Tables[num - 1];
    }        
    
    /// <summary>
    /// Метод сохранения документа на сервере.
    /// </summary>
    /// <param name="service">Web-сервис, с помощью которого выполняется сохранение.</param>
    /// <param name="compressedQuery">Упакованный запрос на сохранение.</param>    
    /// <param name="newSaveAlg">Признак нового алгоритма сохранения.</param>    
    /// <param name="guidStr">Строковый идентификатор запроса на сохранение. Используется для
    /// отслеживания состояния запроса.</param>    
    /// <returns>Результат сохранения документа.</returns>
    protected override global::PelneNo.Services.SaveDocumentResult SaveDocumentToServer(
      global::PelneNo.Services.SyroNix service, byte[] compressedQuery, 
      bool newSaveAlg, string guidStr)
    {      
      try
      {
        // сохраняем документ
        global::PelneNo.Services.SaveDocumentResult sdr = base.SaveDocumentToServer(service, 
          compressedQuery, newSaveAlg, guidStr);
        m_saveMode = false;
        // если ошибка сохранения, выходим
        if (Misc.IsStringEmpty(sdr.LN) || sdr.LN.StartsWith("-"))
        {
          return sdr;
        }
        // загружаем сохраненный документ с сервера
        Document savedDoc = LoadSaved(sdr.LN);
        if (savedDoc == null)
        {
          return sdr;
        }
        savedDoc.Init();
        savedDoc.FillDocument();
        // читаем сохраненные счета
        string[][] calls = GetCallAliases(string.Format("{0}.account", aliasNum));
        // Only the first pair of names returned for "10.account" is used, as table alias and
        // field.
        MultiRowCoord startCoord = new MultiRowCoord(calls[0][0], calls[0][1]);
        int rc = GetRowCount(startCoord.Alias);
        Hashtable links = new Hashtable();
        // перебираем счета
        for (int i = 0; i < rc; ++i)
        {
          startCoord.RowNum = i;
          string acc = GetText(startCoord);
          // если линк на локальную копию счета не задан, счет пропускаем
          if (Misc.IsStringEmpty(acc))
          {
            ClientLogger.Error(string.Format(
              "Сохранение счета № {0} невозможно - пустой линк", i));
            continue;
          }
          // запоминаем линк счета
          links[acc] = new object[] { acc, startCoord };
        }
        // если все счета пустые, выходим
        if (links.Count == 0)
        {
          ClientLogger.Error("невозможно сохранить счета " +
            "прочих организаций. нет ни одного линка.");
          return sdr;
        }
        // загружам схему счета
        DocumentSchema schema = LoadSchema("DICTIONARY_ACCOUNT");
        if (schema == null)
        {
          return sdr;
        }
        // подготавливаем документы
        Hashtable docs = PrepareDocs(schema, links);
        // Dropped here because the account documents keep their own reference to the schema.
        schema = null;
        // PrepareDocs returns null when any cached account fails to load, so one failure stops all
        // account saves, not just that one.
        if (docs == null || docs.Count == 0)
        {
          ClientLogger.Error("Нет счетов прочей организации для сохранения.");
          return sdr;
        }
        // сохраняемые документы
        foreach (DictionaryEntry de in docs)
        {
          Document doc = (Document)((object[])de.Value)[0];
          // подготавливаем данные документа (заполняем таблицы)
          doc.FillDocument();
          // заполняем реквизиты
          InitDocData(savedDoc, doc);
          // сохраняем документ
          global::PelneNo.Services.SaveDocumentResult subSdr = doc.SaveToServer();
          // The local copy is taken out of the cache only after the save succeeded.
          if (Misc.IsStringEmpty(subSdr.LN))
          {
            ClientLogger.Error(string.Format(
              "Не удалось сохранить счет прочей организации link = {0}. {1}",
              doc.Link, subSdr.ER));
            continue;
          }
          ObjectManager.DeleteFromCache(doc);
          // The document keeps its new server link while docs stays keyed by the old local link,
          // which the rows still hold.
          doc.Link = subSdr.LN;
        }
        // сохраненный документ
        string alias = Schema.ResolveAlias(aliasNum);
        rc = GetRowCount(alias);
        int cols = 0;
        for (int i = 0; i < rc; ++i)
        {
          // Rows are matched by the local link in the "account" field; rows whose account did not
          // become a server document are skipped.
          MultiRowCoord coord = new MultiRowCoord(alias, "", i);
          coord.Field = "account";          
          string link = GetText(coord);
          // пропускаем строки с неинициализированными линками
          if (Misc.IsStringEmpty(link) || !docs.ContainsKey(link))
          {
            continue;
          }
          Document localDoc = (Document)((object[])docs[link])[0];
          if (!localDoc.IsServerDocument)
          {
            continue;
          }
          // cols counts the rows already copied, so the saved document receives them packed from
          // row 0 with no gaps. Example: if only rows 0 and 3 qualify, they land in rows 0 and 1.
          MultiRowCoord savedCoord = new MultiRowCoord(coord.Alias, coord.Field, cols);

          // заполняем сохраненный документ
          string[] fields = GetColumnsNames(alias);
          foreach (string fldName in fields)
          {
            coord.Field = fldName;
            savedCoord.Field = fldName;
            // Checks only the first field name's column position; a row is added once per missing
            // position before values are set.
            if (!savedDoc.HasRow(savedCoord, 0))
            {
              savedDoc.AddRow(savedCoord);
            }
            savedDoc.SetValue(savedCoord, GetValue(coord));            
          }   
          savedCoord.Field = "account";
          // The local link just copied in is replaced by the server link from the account save.
          savedDoc.SetValue(savedCoord, localDoc.Link);
          ++cols;
        }
        // сохраняем документ на сервере
        if (cols > 0)
        {
          sdr = savedDoc.SaveToServer();
        }
        return sdr;
      }
      finally
      {
        // на случай возникновения exception
        m_saveMode = false;        
      }
    }
    
    /// <summary>
    /// Инициализирует реквизиты документа на основе реквизитов
    /// сохраненного на сервере документа.
    /// </summary>
    /// <param name="srcDoc">Документ-источник данных.</param>
    /// <param name="doc">Документ.</param>
    private static void InitDocData(Interfaces.IDocBase srcDoc, 
      Interfaces.IDocBase doc)
    {
      // The two lists are paired by position: LINK of the saved document goes into CORR, CCORR
      // into CCORR, CORR_N into CORR_N. Both lists must have the same length.
      string[][] srcFields = srcDoc.GetCallAliases("1.LINK, 1.CCORR,1.CORR_N");
      string[][] docFields = doc.GetCallAliases("1.CORR,1.CCORR,1.CORR_N");
      for (int i = 0; i < srcFields.Length; ++i)
      {
        DataCoordinates srcCoord = new DataCoordinates(srcFields[i][0], srcFields[i][1]);
        DataCoordinates docCoord = new DataCoordinates(docFields[i][0], docFields[i][1]);
        // A pair is skipped when either side lacks the column, so a missing field leaves the
        // target value unchanged.
        if (srcDoc.HasColumn(srcCoord) && doc.HasColumn(docCoord))
        {
          doc.SetValue(docCoord, srcDoc.GetValue(srcCoord));
        }
      }
    }
    
    /// <summary>
    /// Загружает сохраненный документ с сервера.
    /// </summary>
    /// <param name="link">Ссылка на документ.</param>
    /// <returns>Документ.</returns>
    private Document LoadSaved(string link)
    {
      try
      {
        Document savedDoc = new Document(Schema, link, null);
        // Kept out of the cache so this reload does not replace or get mixed with the cached copy
        // of the same document.
        savedDoc.IsCacheable = false;
        ObjectManager manager = ObjectManager.PrepareManager(savedDoc);
        if (manager == null)
        {
          ClientLogger.Error("Не удалось загрузить сохраненный документ. Менеджер вернул null.");
          return null;
        }
        if (manager.Load() == null)
        {
          ClientLogger.Error("Не удалось загрузить сохраненный документ. Load() вернул null.");
          return null;
        }
        savedDoc.Init();
        return savedDoc;
      }
      catch (Exception expt)
      {
        ClientLogger.Error("Ошибка загрузки сохраненного документа. " +
          "Сохранение счетов невозможно.", expt);
        return null;
      }
    }
    
    /// <summary>
    /// Загружает схему.
    /// </summary>
    /// <param name="code">Код схемы.</param>
    /// <returns>Схема документа.</returns>
    private static DocumentSchema LoadSchema(string code)
    {
      try
      {
        DocumentSchema schema = SchemaBuilder.CreateSchema(code);
        ObjectManager manager = ObjectManager.PrepareManager(schema);
        if (manager == null)
        {
          ClientLogger.Error(string.Format(
            "Не удалось загрузить схему {0}. Менеджер вернул null.", code));
          return null;
        }
        if (manager.Load() == null)
        {
          ClientLogger.Error(string.Format(
            "Не удалось загрузить схему {0}. Load() вернул null.", code));          
          return null;          
        }
        return schema;        
      }
      catch (Exception expt)
      {
        ClientLogger.Error("Ошибка загрузки сохраненного документа. " +
          "Сохранение счетов невозможно.", expt);
        return null;
      }
    }
    
    /// <summary>
    /// Подготавливает документы локальные документы.
    /// </summary>
    /// <param name="schema">Схема документа.</param>
    /// <param name="links">Список линков документов (ключи).</param>
    /// <returns>Хэш документов (линк, документ).</returns>
    private static Hashtable PrepareDocs(Interfaces.IDocumentSchema schema, Hashtable links)
    {
      Hashtable docs = new Hashtable();
      foreach (DictionaryEntry de in links)
      {
        string link = de.Key as string;
        Document doc = new Document(schema, link, null);
        // если док. не в кэше, пропускаем
        if (!doc.IsCached)
        {
          if (doc.IsNewDocument)
          {
            ClientLogger.Error(string.Format(
              "Ошибка сохранения прочих организаций. " +
              "Новый счет link={0} отсутствует в кэше.", link));
          }
          continue;
        }
        ObjectManager manager = ObjectManager.PrepareManager(doc);
        if (manager == null)
        {
          ClientLogger.Error(string.Format("Не удалось загрузить " +
            "локальный счет link={0}. Менеджер вернул null.", doc.Link));
          return null;
        }
        else if (manager.Load() == null)
        {
          ClientLogger.Error(string.Format("Не удалось загрузить " +
            "локальный счет link={0}. Load() вернул null.", doc.Link));
          return null;
        }
        doc.Init();
        // The link is set again after Init, so the key used later to match rows stays the local
        // link.
        doc.Link = link;
        object[] arr = (object[])de.Value;
        // The object[] from links is reused and its first slot, which held the link string, is
        // replaced by the loaded document.
        arr[0] = doc;
        docs.Add(de.Key, arr);
      }
      return docs;
    }
  }
}
