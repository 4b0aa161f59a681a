/*
 * Saves and restores a form's position, size and window state in the client's configuration.
 * Entries live in the "WindowsBounds" section group, with one BoundsConfigSection per form name.
 * Each section holds a default rectangle and state, plus a BoundsCollection of entries keyed by
 * document code. The public SaveFormBounds and LoadFormBounds overloads check their arguments and
 * log instead of throwing, then call private workers that find or create the section through
 * GetBoundsConfigSection. Loading applies the window state only when the form has no MDI parent or
 * is that parent's only child, and LoadFormPosition keeps the form's current size.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows.Forms;
using System.Drawing;

namespace VALSANO.Web.SmartBudget.PelneNo
{
    public sealed class BoundsConfigSection : ConfigurationSection
    {
        /// <summary>
        /// Name of the section group. Within it each section is named after the form, so forms with
        /// the same Name share stored bounds.
        /// </summary>
        private const string m_sectionName = @"WindowsBounds";

        /// <summary>
        /// Положение и размеры по умолчанию
        /// </summary>
        [BoundsValidatorAttribute]
        [ConfigurationProperty("defaultBounds", IsRequired = false)]
        public Rectangle DefaultBounds
        {
            get
            {
                // Stored under the "defaultBounds" attribute and checked by BoundsValidator.
                return (Rectangle)this["defaultBounds"];
            }
            set
            {
                this["defaultBounds"] = value;
            }
        }

        /// <summary>
        /// Сохраненные размеры и положение формы по кодам документов
        /// </summary>
        [ConfigurationProperty("bounds")]
        public BoundsCollection Bounds
        {
            get
            {
                // Per-document entries keyed by document code; see BoundsCollection.
                return (BoundsCollection)this["bounds"];
            }
        }

        /// <summary>
        /// Виндоус стэйт по умолчанию
        /// </summary>
        [ConfigurationProperty("windowState", IsRequired = false)]
        public FormWindowState WindowState
        {
            get
            {
                // Window state stored with DefaultBounds and applied with it when defaults are
                // loaded.
                return (FormWindowState)this["windowState"];
            }
            set
            {
                this["windowState"] = value;
            }
        }

        /// <summary>
        /// Default bounds start empty, so a section that holds only per-document bounds is written
        /// with a readable value: Mono writes unset ones as "", which can't be read back.
        /// </summary>
        public BoundsConfigSection()
        {
            DefaultBounds = Rectangle.Empty;
        }

        /// <summary>
        /// Writes the form's rectangle and state either as the section's defaults or as the entry
        /// for documentCode, creating the group and section if needed. A null form throws, as does
        /// a missing code when saving per document; other failures inside the try are logged and
        /// not rethrown.
        /// </summary>
        private static void SaveFormBounds(Form form, string documentCode, bool saveDefault)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form", "Форма не инициализирована");
            }
            if (!saveDefault && String.IsNullOrEmpty(documentCode))
            {
                throw new ArgumentNullException("documentCode", "Код документа не инициализирован, при аргументе saveDefault == false");
            }
            try
            {
                Configuration config = SmartClientSettings.Configuration.Config;

                BoundsConfigSection boundsConfigSection = GetBoundsConfigSection(config, form, m_sectionName, true);

                // A maximized or minimized form reports its normal-state rectangle through
                // RestoreBounds, so the stored rectangle is the one to return to and the state is
                // kept separately. For example, a maximized form whose restore rectangle is at
                // 100,100 with size 800x600 saves that rectangle together with Maximized.
                Rectangle formBounds = ((form.WindowState == FormWindowState.Maximized) || (form.WindowState == FormWindowState.Minimized)) ? form.RestoreBounds : form.Bounds;
                if (saveDefault)
                {
                    boundsConfigSection.DefaultBounds = formBounds;
                    boundsConfigSection.WindowState = form.WindowState;
                }
                else
                {
                    // An equal entry added again would leave the collection unmodified, and Mono
                    // then writes the section without it; so the stored entry is removed first.
                    boundsConfigSection.Bounds.Remove(documentCode);
                    boundsConfigSection.Bounds.Add(documentCode, formBounds, form.WindowState);
                }

                // Marks the section to be written on the next save of the configuration even if it
                // appears unchanged; the configuration itself is not saved here.
                boundsConfigSection.SectionInformation.ForceSave = true;
            }
            catch (Exception ex)
            {
                VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Error(string.Format("Ошибка при сохранении размеров и положения формы [form: {0}, documentCode: {1}, loadDefault: {2}]", form, documentCode, saveDefault), ex);
            }
        }


        /// <summary>
        /// Сохранит размеры и положение формы в конфиг
        /// </summary>
        /// <param name="form">Двигаемая форма</param>
        public static void SaveFormBounds(Form form, string docCode)
        {
            // Both a form and a document code are required; if either is missing, the problem is
            // logged and nothing is saved.
            if (form == null)
            {
                VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Error("Для сохранения размеров и положения подана не инициализированная форма.");
                return;
            }
            if (String.IsNullOrEmpty(docCode))
            {
                VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Error("Код документа для сохранения размеров и положения формы не определен.");
                return;
            }

            SaveFormBounds(form, docCode, false);
        }

        /// <summary>
        /// Saves the form as the default for its name. The parameterless loaders read this default,
        /// and LoadFormPosition falls back to it.
        /// </summary>
        public static void SaveFormBounds(Form form)
        {
            if (form == null)
            {
                VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Error("Для сохранения размеров и положения подана не инициализированная форма.");
                return;
            }

            SaveFormBounds(form, null, true);
        }

        /// <summary>
        /// Applies either the stored default or the document's stored entry to the form. Returns
        /// false when the group or section is absent, when no default was saved, when the code has
        /// no entry, or when an exception is logged. Returns true once the bounds are applied.
        /// </summary>
        private static bool LoadFormBounds(System.Windows.Forms.Form form, string documentCode, bool loadDefault)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form", "Форма не инициализирована");
            }
            if (!loadDefault && String.IsNullOrEmpty(documentCode))
            {
                throw new ArgumentNullException("documentCode", "Код документа не инициализирован, при аргументе loadDefault == false");
            }
            try
            {
                Configuration config = SmartClientSettings.Configuration.Config;

                // create is false, so a load never adds a group or section to the configuration.
                BoundsConfigSection boundsConfigSection = GetBoundsConfigSection(config, form, m_sectionName, false);

                if (boundsConfigSection == null)
                    return false;

                if (loadDefault)
                {
                    // Empty default bounds mean no default was ever saved, since the constructor
                    // starts DefaultBounds as Rectangle.Empty.
                    if (boundsConfigSection.DefaultBounds.IsEmpty)
                        return false;
                    form.Bounds = boundsConfigSection.DefaultBounds;
                    // The stored state is applied only to a form without an MDI parent or to the
                    // parent's only MDI child; when other MDI children are open, only the
                    // rectangle is set.
                    if (form.MdiParent == null || (form.MdiParent.MdiChildren.Length == 1 && form.MdiParent.MdiChildren[0] == form))
                    {
                        form.WindowState = boundsConfigSection.WindowState;
                    }
                    return true;
                }
                else
                {
                    // The string indexer returns null for a code that has no entry.
                    if (boundsConfigSection.Bounds[documentCode] != null)
                    {
                        form.Bounds = boundsConfigSection.Bounds[documentCode].Bounds;
                        if (form.MdiParent == null || (form.MdiParent.MdiChildren.Length == 1 && form.MdiParent.MdiChildren[0] == form))
                        {
                            form.WindowState = boundsConfigSection.Bounds[documentCode].WindowState;
                        }
                        return true;
                    }

                    return false;
                }
            }
            catch(Exception ex)
            {
                VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Error(string.Format("Ошибка при загрузке размеров и положения формы [form: {0}, documentCode: {1}, loadDefault: {2}]", form, documentCode, loadDefault), ex);
                
                return false;
            }
        }

        /// <summary>
        /// Загрузит размеры и положение формы из конфига
        /// </summary>
        /// <param name="form">Двигаемая форма</param>
        public static bool LoadFormBounds(System.Windows.Forms.Form form, string docCode)
        {
            if (form == null)
            {
                VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Error("Для загрузки размеров и положения подана не инициализированная форма.");
                return false;
            }
            if (String.IsNullOrEmpty(docCode))
            {
                VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Error("Код документа для загрузки размеров и положения формы не определен.");
                return false;
            }

            return LoadFormBounds(form, docCode, false);
        }

        public static bool LoadFormBounds(System.Windows.Forms.Form form)
        {
            if (form == null)
            {
                VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Error("Для загрузки размеров и положения подана не инициализированная форма.");
                return false;
            }

            return LoadFormBounds(form, null, true);
        }

        /// <summary>
        /// Moves the form to the stored location but keeps its current width and height. The form's
        /// Name selects the section, so a form without a name is refused. A per-document request
        /// with no code, or with no stored entry, logs a warning and falls back to the defaults.
        /// </summary>
        private static bool LoadFormPosition(System.Windows.Forms.Form form, string docCode, bool loadDefault)
        {
            if (form == null)
            {
                VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Error("Для загрузки Position передана не инициализированная форма form == null");
                return false;
            }

            if (KSPrimary.Misc.IsStringEmpty(form.Name))
            {
                VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Error("Для загрузки Position передана форма с неинициализированным значением form.Name");
                return false;
            }

            try
            {
                Configuration config = SmartClientSettings.Configuration.Config;

                BoundsConfigSection boundsConfigSection = GetBoundsConfigSection(config, form, m_sectionName, false);

                if (boundsConfigSection == null)
                    return false;

                if (!loadDefault)
                {
                    if (KSPrimary.Misc.IsStringEmpty(docCode) || boundsConfigSection.Bounds[docCode] == null)
                    {
                        VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Warn(String.Format("Невозможно загрузить Position по DocCode[{0}]. Загружаем значение по умолчанию.", docCode));
                        loadDefault = true;
                    }
                    else
                    {
                        // For example, a stored rectangle at 50,60 sized 800x600, applied to a
                        // form now sized 300x200, leaves the form at 50,60 with size 300x200.
                        form.Bounds = new Rectangle(boundsConfigSection.Bounds[docCode].Bounds.X, boundsConfigSection.Bounds[docCode].Bounds.Y, form.Bounds.Width, form.Bounds.Height);
                        if (form.MdiParent == null || (form.MdiParent.MdiChildren.Length == 1 && form.MdiParent.MdiChildren[0] == form))
                        {
                            form.WindowState = boundsConfigSection.Bounds[docCode].WindowState;
                        }
                    }
                }
                // Also reached from the per-document branch after it switched to the defaults. If
                // no default was ever saved, false is returned.
                if (loadDefault)
                {
                    if (boundsConfigSection.DefaultBounds.IsEmpty)
                        return false;
                    form.Bounds = new Rectangle(boundsConfigSection.DefaultBounds.X, boundsConfigSection.DefaultBounds.Y, form.Bounds.Width, form.Bounds.Height);
                    if (form.MdiParent == null || (form.MdiParent.MdiChildren.Length == 1 && form.MdiParent.MdiChildren[0] == form))
                    {
                        form.WindowState = boundsConfigSection.WindowState;
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Error("Ошибка при загрузке размеров и положения формы", ex);
            }

            return true;
        }

        public static bool LoadFormPosition(System.Windows.Forms.Form form, string docCode)
        {
            ClientLogger.Debug(String.Format("Загружаем Position формы {0}, для документа {1}", form.Name, docCode));
            return LoadFormPosition(form, docCode, false);
        }

        public static bool LoadFormPosition(System.Windows.Forms.Form form)
        {
            ClientLogger.Debug(String.Format("Загружаем Position формы {0}, без спецификации документа", form.Name));
            return LoadFormPosition(form, null, true);
        }

        /// <summary>
        /// Получить группу секций
        /// </summary>
        /// <param name="config">Конфигурация хранящая сохраняемые размеры и положение формы</param>
        /// <param name="form">Двигаемая форма</param>
        /// <param name="sectionGroupName">Имя группы секций</param>
        /// <param name="create">Пересоздание группы секций</param>
        private static BoundsConfigSection GetBoundsConfigSection(Configuration config, Control form, string sectionGroupName, bool create)
        {
            ConfigurationSectionGroup group = config.SectionGroups.Get(sectionGroupName);
            if (group == null)
            {
                if (!create)
                {
                    return null;
                }
                group = new ConfigurationSectionGroup();
                config.SectionGroups.Add(sectionGroupName, group);
            }
            ConfigurationSection section = group.Sections.Get(form.Name);          
            BoundsConfigSection boundsConfigSection = section as BoundsConfigSection;
            if (boundsConfigSection == null)
            {
                if (!create)
                {
                    return null;
                }
                // A section of another type stored under the form's name is removed first, so the
                // new section can be added under that name.
                if (section != null)
                {
                    group.Sections.Remove(section.SectionInformation.Name);
                }
                boundsConfigSection = new BoundsConfigSection();
                group.Sections.Add(form.Name, boundsConfigSection);
            }
            return boundsConfigSection;
        }

        /// <summary>
        /// Создать секцию с размером и положением формы по умолчанию
        /// </summary>
        /// <param name="defaultBounds">размер и положение формы</param>
        public BoundsConfigSection(Rectangle defaultBounds)
        {
            this.DefaultBounds = defaultBounds;
        }
    }

    /// <summary>
    /// One stored entry: a document code, which serves as the key in BoundsCollection, together
    /// with the form's rectangle and window state.
    /// </summary>
    public class BoundsConfigElement : ConfigurationElement
    {
        /// <summary>
        /// Сохраняемые размеры и положение формы
        /// </summary>
        [BoundsValidatorAttribute]
        [ConfigurationProperty("bounds")]
        public Rectangle Bounds
        {
            get
            {
                return (Rectangle)this["bounds"];
            }
            set
            {
                this["bounds"] = value;
            }
        }

        /// <summary>
        /// Код объекта (документа)
        /// </summary>
        [ConfigurationProperty("objCode", IsRequired = true, IsKey = true)]
        public string ObjCode
        {
            get
            {
                return (string)this["objCode"];
            }
            set
            {
                this["objCode"] = value;
            }
        }

        /// <summary>
        /// Виндоус стэйт по умолчанию
        /// </summary>
        [ConfigurationProperty("windowState", IsRequired = false)]
        public FormWindowState WindowState
        {
            get
            {
                return (FormWindowState)this["windowState"];
            }
            set
            {
                this["windowState"] = value;
            }
        }

        /// <summary>
        /// Sets all three properties; the parameterless constructor is the one the collection uses
        /// through CreateNewElement.
        /// </summary>
        public BoundsConfigElement(string objCode, Rectangle bounds, FormWindowState windowState)
        {
            this.ObjCode = objCode;
            this.Bounds = bounds;
            this.WindowState = windowState;
        }

        public BoundsConfigElement()
        {
        }

        protected override bool IsModified()
        {
            bool keyEditResult = base.IsModified();
            Console.WriteLine("UrlConfigElement.IsModified() called.");
            return (keyEditResult);
        }
    }

    public class BoundsCollection : ConfigurationElementCollection
    {
        public BoundsCollection()
        {
            BoundsConfigElement element = (BoundsConfigElement)CreateNewElement();
            Add(element);
        }

        /// <summary>
        /// AddRemoveClearMap keeps the entries as a map keyed by GetElementKey and writes them with
        /// add, remove and clear elements.
        /// </summary>
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.AddRemoveClearMap;
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new BoundsConfigElement();
        }
        /// <summary>
        /// ObjCode is the key, so the collection holds at most one entry per document code; the
        /// string indexer and Remove(string) look entries up by it.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((BoundsConfigElement)element).ObjCode;
        }

        new public string AddElementName
        {
            get
            {
                return base.AddElementName;
            }
            set
            {
                base.AddElementName = value;
            }
        }

        new public string ClearElementName
        {
            get
            {
                return base.ClearElementName;
            }
            set
            {
                base.ClearElementName = value;
            }
        }

        new public string RemoveElementName
        {
            get
            {
                return base.RemoveElementName;
            }
        }

        new public int Count
        {
            get
            {
                return base.Count;
            }
        }

        new public BoundsConfigElement this[int index]
        {
            get
            {
                return (BoundsConfigElement)BaseGet(index);
            }
            set
            {
                // Setting an index removes any element already there and inserts the new one at
                // the same position.
                if (BaseGet(index) != null)
                {
                    BaseRemoveAt(index);
                }
                BaseAdd(index, value);
            }
        }

        new public BoundsConfigElement this[string Name]
        {
            get
            {
                // Returns null when no entry has this code; the load methods test for that.
                return (BoundsConfigElement)BaseGet(Name);
            }
        }
        public int IndexOf(BoundsConfigElement bounds)
        {
            return BaseIndexOf(bounds);
        }

        public void Add(string objCode, Rectangle bounds, FormWindowState windowState)
        {
            BoundsConfigElement element = new BoundsConfigElement(objCode, bounds, windowState);
            // Passing false to BaseAdd means an existing entry with the same code does not cause
            // an exception.
            base.BaseAdd(element, false);
        }

        public void Add(BoundsConfigElement bounds)
        {
            BaseAdd(bounds);
        }

        /// <summary>
        /// Routes the base-class add path, including Add(BoundsConfigElement), through the same add
        /// that does not throw on duplicates.
        /// </summary>
        protected override void BaseAdd(ConfigurationElement element)
        {
            base.BaseAdd(element, false);
        }

        /// <summary>
        /// Удалить элемент размера и положения окна из конфигурации
        /// </summary>
        /// <param name="bounds"></param>
        public void Remove(BoundsConfigElement bounds)
        {
            // A null element throws. An element that is not in the collection is ignored;
            // otherwise the entry is removed by its code.
            if (bounds == null)
            {
                throw new ArgumentNullException("bounds", "Не инициализированы границы объекта.");
            }

            if (BaseIndexOf(bounds) >= 0)
            {
                BaseRemove(bounds.ObjCode);
            }
        }

        public void RemoveAt(int index)
        {
            BaseRemoveAt(index);
        }

        public void Remove(string name)
        {
            BaseRemove(name);
        }

        public void Clear()
        {
            BaseClear();
        }
    }

    /// <summary>
    /// Validates Rectangle properties. A rectangle is rejected when its right or bottom edge is
    /// negative, that is, when the form would lie wholly left of or above the origin. For example,
    /// X -900 with width 800 gives Right -100 and fails, while X -500 with width 800 gives Right
    /// 300 and passes.
    /// </summary>
    public class BoundsValidator : ConfigurationValidatorBase
    {
        public override bool CanValidate(Type type)
        {
            return (type == typeof(Rectangle));
        }

        public override void Validate(object value)
        {
            Rectangle formBounds = (Rectangle)value;

            if (formBounds.Right < 0 || formBounds.Bottom < 0)
                throw new ConfigurationErrorsException("Формы не может быть целиком расположена за пределами окна");
        }
    }

    /// <summary>
    /// Attaches BoundsValidator to the properties that carry this attribute, returning a new
    /// validator each time one is requested.
    /// </summary>
    public sealed class BoundsValidatorAttribute : ConfigurationValidatorAttribute
    {
        public override ConfigurationValidatorBase ValidatorInstance
        {
            get
            {
                return new BoundsValidator();
            }
        }
    }
}
